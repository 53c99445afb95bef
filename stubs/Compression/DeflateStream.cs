// Stand-in for Unity.IO.Compression: DeflateStream and CompressionMode, handed on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress = 0,
        Compress = 1,
    }

    public class DeflateStream : System.IO.Compression.DeflateStream
    {
        public DeflateStream(Stream stream, CompressionMode mode)
            : base(stream, (System.IO.Compression.CompressionMode)mode)
        {
        }
    }
}
