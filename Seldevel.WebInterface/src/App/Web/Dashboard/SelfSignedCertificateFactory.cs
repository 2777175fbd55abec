using App.Resources;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.X509;
using System;
using System.IO;

namespace App.Web.Dashboard
{
    public static class SelfSignedCertificateFactory
    {
        const string CertificateComment = "pingplotter_web_https_certificate";
        public const string SelfSignedFriendlyName = "pingplotter-self-signed";
        const string FileExt = ".pfx";
        private static readonly SecureRandom Random = new SecureRandom();
        const string SigAlg = "SHA512WithRSA";

        /// <summary>
        ///     Create a self-signed certificate.
        /// </summary>
        public static string CreateCertificateFile(string dataFolder, string certificateName = CertificateComment)
        {
            // The output always goes to a fixed file name in dataFolder and overwrites any
            // existing file; certificateName is not used.
            var certificatePath = Path.Combine(dataFolder, StringPool.GetString7());

            if (File.Exists(certificatePath))
                File.Delete(certificatePath);

            File.WriteAllBytes(certificatePath, CreateCertificateBytes());

            return certificatePath;
        }

        private static byte[] CreateCertificateBytes()
        {
            var keypair = GenerateKeyPair();
            var cert = GenerateCertificate(keypair.Private, keypair.Public);

            // Store certificate and private key in pkcs #12 file
            return ExportToPfx(cert, keypair.Private);
        }

        // Generate a 4096 bit RSA key pair.
        private static AsymmetricCipherKeyPair GenerateKeyPair(int strength = 4096)
        {
            var keyGenerationParameters = new KeyGenerationParameters(Random, strength);
            var keyPairGenerator = new RsaKeyPairGenerator();

            keyPairGenerator.Init(keyGenerationParameters);

            return keyPairGenerator.GenerateKeyPair();
        }

        // Generate a self-signed X509 certificate using the given key pair.
        private static X509Certificate GenerateCertificate(AsymmetricKeyParameter privateKey, AsymmetricKeyParameter publicKey)
        {
            var randomGenerator = new CryptoApiRandomGenerator();
            // This is a separate generator from the static Random, used for the serial number and
            // the signature.
            var random = new SecureRandom(randomGenerator);
            var certificateGenerator = new X509V3CertificateGenerator();

            // Set the certificate serial number
            var serialNumber = BigIntegers.CreateRandomInRange(BigInteger.One, BigInteger.ValueOf(long.MaxValue), random);
            certificateGenerator.SetSerialNumber(serialNumber);

            var subjectDN = new X509Name(StringPool.GetString9());
            var issuerDN = new X509Name(StringPool.GetString9());

            // Set the issuer name and subject name. The two may be the same if building a CA certificate.
            certificateGenerator.SetIssuerDN(issuerDN);
            certificateGenerator.SetSubjectDN(subjectDN);

            // Set certificate Start and End date
            // note: certificate Start date is 24 hours before time now (to account for possible clock skew problems)
            // note: certificate Expire in 365 days
            var notBefore = DateTime.UtcNow.Date.AddHours(-24);
            var notAfter = notBefore.AddDays(365);

            certificateGenerator.SetNotBefore(notBefore);
            certificateGenerator.SetNotAfter(notAfter);

            // Set the certificate public key
            certificateGenerator.SetPublicKey(publicKey);

            var signatureFactory = new Asn1SignatureFactory(SigAlg, privateKey, random);

            //adding SubjectAlternativeName
            var names = new GeneralNames(new[]
            {
                new GeneralName(GeneralName.DnsName, StringPool.GetString11()),
                new GeneralName(GeneralName.IPAddress, StringPool.GetString12()),
                new GeneralName(GeneralName.Rfc822Name, StringPool.GetString13())
            });
            // The SAN extension is marked critical, so clients that cannot parse it must reject
            // the certificate.
            certificateGenerator.AddExtension(X509Extensions.SubjectAlternativeName, true, names);

            // Generate an X.509 certificate, based on the current issuer and subject
            return certificateGenerator.Generate(signatureFactory);
        }

        // Store certificate and private key in pfx file.
        private static byte[] ExportToPfx(Org.BouncyCastle.X509.X509Certificate cert, AsymmetricKeyParameter privateKey, string certificateFriendlyName = SelfSignedFriendlyName)
        {
            var store = new Pkcs12Store();

            // The subject DN is used as the alias for both the certificate and the key entry,
            // which pairs the key with its chain in the PKCS#12 store.
            string certificateAlias = cert.SubjectDN.ToString();

            // create the certificate entry
            var certificateEntry = new X509CertificateEntry(cert);

            // put the private key and certificate into the store
            store.SetCertificateEntry(certificateAlias, certificateEntry);

            store.SetKeyEntry(certificateAlias, new AsymmetricKeyEntry(privateKey), new[] { certificateEntry });

            using (var ms = new MemoryStream())
            {
                // The password used here must match the CertificatePassword that Start saves, or
                // Kestrel cannot open the file.
                store.Save(ms, StringPool.GetString8().ToCharArray(), Random);
                ms.Seek(0, SeekOrigin.Begin);

                // This re-encodes the file from indefinite-length BER to definite-length DER,
                // which .NET's X509Certificate2 loader expects.
                return Pkcs12Utilities.ConvertToDefiniteLength(ms.ToArray(), StringPool.GetString8().ToCharArray());
            }
        }
    }
}
