// Stand-in for BestHTTP: HTTPResponse, the answer of a finished request.
using System.Text;

namespace BestHTTP
{
    /// <summary>
    /// Only the status, reason phrase and body are kept; the response headers are dropped, unlike
    /// the library's HTTPResponse, which has Headers and IsSuccess.
    /// </summary>
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public byte[] Data { get; private set; }

        public string DataAsText
        {
            get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); }
        }
    }
}
