// Stand-in for BestHTTP: HTTPRequest, sent for real through System.Net.Http; the callback runs on the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;

namespace BestHTTP
{
    /// <summary>
    /// Each Send runs one HttpClient request on a worker task, and HTTPUpdateDelegator later
    /// applies the result and runs the callback on the main thread, so State reads Processing until
    /// then. Unlike the library, there is no Abort and no separate ConnectTimeout, and a
    /// TaskCanceledException, such as the one the timeout raises, reports TimedOut.
    /// </summary>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private readonly List<KeyValuePair<string, string>> m_headers = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; private set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        public ICertificateVerifyer CustomCertificateVerifyer { get; set; }
        public bool UseAlternateSSL { get; set; }
        public TimeSpan Timeout { get; set; }
        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }
        public HTTPResponse Response { get; private set; }

        public void AddHeader(string name, string value)
        {
            m_headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public HTTPRequest Send()
        {
            HTTPUpdateDelegator.CheckInstance();
            State = HTTPRequestStates.Processing;
            Task.Run(Run);
            return this;
        }

        private async Task Run()
        {
            HTTPResponse response = null;
            HTTPRequestStates state;
            Exception error = null;
            try
            {
                using (HttpClientHandler handler = new HttpClientHandler())
                using (HttpClient client = new HttpClient(handler))
                {
                    // The custom verifier is used whether or not UseAlternateSSL is set, while the
                    // library applies it only when UseAlternateSSL is true.
                    handler.ServerCertificateCustomValidationCallback = CheckCertificate;
                    client.Timeout = Timeout;
                    using (HttpResponseMessage answer = await client.SendAsync(BuildMessage()))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync();
                        response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data);
                        state = HTTPRequestStates.Finished;
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                error = e;
                state = HTTPRequestStates.TimedOut;
            }
            catch (Exception e)
            {
                error = e;
                state = HTTPRequestStates.Error;
            }
            HTTPUpdateDelegator.Enqueue(() =>
            {
                State = state;
                Exception = error;
                Response = response;
                if (Callback != null)
                {
                    Callback(this, response);
                }
            });
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            else if (m_fields.Count > 0)
            {
                message.Content = new FormUrlEncodedContent(m_fields);
            }
            foreach (KeyValuePair<string, string> header in m_headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        // With a custom verifier, it alone judges the server's certificates, as the library's own TLS does.
        private bool CheckCertificate(HttpRequestMessage message, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (CustomCertificateVerifyer == null)
            {
                return errors == SslPolicyErrors.None;
            }
            List<X509CertificateStructure> certs = new List<X509CertificateStructure>();
            if (chain != null && chain.ChainElements.Count > 0)
            {
                foreach (X509ChainElement element in chain.ChainElements)
                {
                    certs.Add(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(element.Certificate.RawData)));
                }
            }
            else if (certificate != null)
            {
                certs.Add(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(certificate.RawData)));
            }
            return CustomCertificateVerifyer.IsValid(Uri, certs.ToArray());
        }
    }
}
