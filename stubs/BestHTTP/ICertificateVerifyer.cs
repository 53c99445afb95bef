// Stand-in for BestHTTP's TLS layer: ICertificateVerifyer, the hook that judges the server's certificates (the certificate types come from the BouncyCastle package).
using System;
using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
    public interface ICertificateVerifyer
    {
        bool IsValid(Uri serverUri, X509CertificateStructure[] certs);
    }
}
