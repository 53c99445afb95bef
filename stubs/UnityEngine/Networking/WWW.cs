// Stand-in for the engine's WWW: a real HTTP GET (or POST with a body) that a coroutine can yield on until it is done.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly HttpFetch m_Fetch;

        public WWW(string url)
        {
            this.url = url;
            m_Fetch = new HttpFetch(url, "GET", null, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Fetch = new HttpFetch(url, postData != null ? "POST" : "GET", postData, headers);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Fetch.isDone; } }
        public override bool keepWaiting { get { return !m_Fetch.isDone; } }
        public string error { get { return isDone ? m_Fetch.error : null; } }
        public byte[] bytes { get { return isDone ? m_Fetch.bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public void Dispose() { }
    }
}
