// Stand-in for the engine's UnityWebRequest: a real HTTP request sent through System.Net.Http, yieldable until done.
using UnityEngine;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private HttpFetch m_Fetch;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public bool isDone { get { return m_Fetch != null && m_Fetch.isDone; } }
        public string error { get { return isDone ? m_Fetch.error : null; } }
        public long responseCode { get { return isDone ? m_Fetch.responseCode : 0; } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public CustomYieldInstruction SendWebRequest()
        {
            m_Fetch = new HttpFetch(url, method, null, null);
            return new WaitUntil(() => m_Fetch.isDone);
        }
    }
}
