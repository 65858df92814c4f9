// Stand-in for the app's servers (see README): the self-signed certificate made at start for every
// outside host the code names, written as PEM to .run/cert.pem for SSL_CERT_FILE to trust.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Backend
{
    public static class Certificate
    {
        public static readonly string[] Hosts =
        {
            "api.shop.example", "api.toolbox.example", "api.tools-portal.example", "api.shopapp.example",
            "api.contoso.example", "api.storefront.example", "api.toolstore.example", "chatbot.shop.example",
            "tts.service.example", "tts.speechservice.example", "pomo-media.example", "brsapi.ir",
            "cdn.jsdelivr.net", "api.backend.example", "localhost",
        };

        public static X509Certificate2 Make(string pemPath)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=SynoTia backend stand-in", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            foreach (var host in Hosts) names.AddDnsName(host);
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            // Its own CA, so that OpenSSL takes it as a trust anchor from SSL_CERT_FILE.
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(
                X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.KeyCertSign, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(
                new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));

            using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            Directory.CreateDirectory(Path.GetDirectoryName(pemPath));
            File.WriteAllText(pemPath, made.ExportCertificatePem() + "\n");
            // Through PKCS#12 so that the key is one that TLS can use.
            return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pkcs12), null);
        }
    }
}
