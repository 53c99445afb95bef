// Stand-in for the engine's web requests: the HTTP exchange behind WWW, through System.Net.Http.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpFetch
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private readonly Task m_Task;

        public HttpFetch(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            m_Task = Run(request);
        }

        public bool isDone { get { return m_Task.IsCompleted; } }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        // A transport failure or an HTTP status of 400 and above is an error, as the engine reports it.
        private async Task Run(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    responseCode = (long)response.StatusCode;
                    foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (responseCode >= 400)
                    {
                        error = responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }
    }
}
