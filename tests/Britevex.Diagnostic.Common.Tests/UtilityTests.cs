/*
 * Tests the smaller helpers of Britevex.Diagnostic.Common. The areas covered are configuration
 * lookup and time zone, property files in code page 1252, file copy by overwrite policy, IP checks
 * and ping, key-bound L1 encryption, JWT signing with generated certificates, and virus scans.
 * Some expectations rest on appsettings.json, such as the time zone id. The scan test rests on the
 * scanner's signature list holding the EICAR test string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Britevex.Diagnostic.Common.FileSystem;
using Britevex.Diagnostic.Common.Install;
using Britevex.Diagnostic.Common.Time;
using Britevex.Diagnostic.Common.Token;
using Britevex.Diagnostic.Common.Utils;
using Xunit;

namespace Britevex.Diagnostic.Common.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void ConfigUtilReadsAppSettings()
        {
            Assert.Equal("Central Standard Time (Mexico)", ConfigUtil.Get("TimeZone"));
            Assert.Null(ConfigUtil.GetObject("NoExiste"));
            // Get on a missing key is expected to throw NullReferenceException while GetObject
            // gives null, so code that may lack a key has to use GetObject.
            Assert.Throws<NullReferenceException>(() => ConfigUtil.Get("NoExiste"));
        }

        [Fact]
        public void TimeUtilGivesTheConfiguredZone()
        {
            // The two clock reads differ slightly, hence the 5-second tolerance.
            DateTime expected = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time (Mexico)"));
            Assert.True(Math.Abs((TimeUtil.GetDateTime() - expected).TotalSeconds) < 5);
        }

        [Fact]
        public void PropertyFilesAreReadAndWrittenInCp1252()
        {
            // On .NET Core and later, Encoding.GetEncoding(1252) throws until the code pages
            // provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string path = Path.GetTempFileName();
            // The lines cover a plain pair, spaces around '=' with another '=' inside the value, a
            // key with no '=', and ñ, which is one byte in cp1252.
            File.WriteAllLines(path, new[] { "user.instancia=COMPAC", "user.nombre=sa", "user.password = a=b", "empresa.1=Norte", "empresa.2=Peña", "sin.valor" }, Encoding.GetEncoding(1252));

            Assert.Equal("COMPAC", BritevexUtil.GetValueFromPropertyFile(path, "user.instancia"));
            // The key is expected to match despite the spaces, with the value split only at the
            // first '=' and trimmed: " a=b" gives "a=b".
            Assert.Equal("a=b", BritevexUtil.GetValueFromPropertyFile(path, "user.password"));
            Assert.Equal("", BritevexUtil.GetValueFromPropertyFile(path, "sin.valor"));
            // Both a line without '=' and a key absent from the file are expected to give an empty
            // string, not null.
            Assert.Equal("", BritevexUtil.GetValueFromPropertyFile(path, "servidor.servicio"));
            Assert.Equal("Peña", BritevexUtil.GetValueFromPropertyFile(path, "empresa.2"));
            // The second argument is a regular expression on each line; ^empresa\.1 matches only
            // "empresa.1=Norte", and the text after '=' is returned.
            Assert.Equal(new List<string> { "Norte" }, BritevexUtil.GetValuesFromPropertyFile(path, @"^empresa\.1"));

            // The old text must match the line exactly, case included: the upper-case form changes
            // nothing, and the exact form replaces the line.
            BritevexUtil.SetValueFromPropertyFile("USER.NOMBRE=SA", "user.nombre=admin", path);
            Assert.Equal("sa", BritevexUtil.GetValueFromPropertyFile(path, "user.nombre"));
            BritevexUtil.SetValueFromPropertyFile("user.nombre=sa", "user.nombre=admin", path);
            Assert.Equal("admin", BritevexUtil.GetValueFromPropertyFile(path, "user.nombre"));
            // The rewrite must keep cp1252; otherwise the ñ in "Peña" would read back differently.
            Assert.Equal("Peña", BritevexUtil.GetValueFromPropertyFile(path, "empresa.2"));
        }

        [Fact]
        public void FileSystemUtilCopiesByPolicyAndDeletes()
        {
            var fs = new FileSystemUtil();
            string source = Path.GetTempFileName(), destination = Path.GetTempFileName();
            fs.CreateTextFile(source, "nuevo");
            fs.CreateTextFile(destination, "viejo");

            // Path.GetTempFileName already created both files, so the destination exists and Never
            // must leave it as it is.
            fs.CopyTo(source, destination, OverwritePolicies.Never);
            Assert.Equal("viejo", fs.ReadFileAllText(destination));
            fs.CopyTo(source, destination, OverwritePolicies.Always);
            Assert.Equal("nuevo", fs.ReadFileAllText(destination));
            // ReadProperty is expected to give file information whose Length is the 5 bytes of
            // "nuevo".
            Assert.Equal(5, fs.ReadProperty(destination).Length);

            Assert.True(fs.DeleteFileIfExists(destination));
            // A second delete finds no file, so DeleteFileIfExists is expected to give false
            // instead of throwing.
            Assert.False(fs.DeleteFileIfExists(destination));
            Assert.False(fs.FileExists(destination));
        }

        [Fact]
        public void NetworkUtilValidatesAndPings()
        {
            Assert.True(NetworkUtil.ValidaIP("10.0.0.1"));
            // Each octet must be within 0 to 255, so 300 fails.
            Assert.False(NetworkUtil.ValidaIP("10.0.0.300"));
            Assert.True(NetworkUtil.Ping("127.0.0.1"));
            // A host name is expected to be rejected with FormatException rather than resolved, so
            // Ping takes IP addresses only.
            Assert.Throws<FormatException>(() => NetworkUtil.Ping("equipo"));
        }

        [Fact]
        public void EncryptL1RoundTripsOnlyWithTheSameKey()
        {
            string encrypted = EncryptDecrypt.EncryptL1("contraseña", "PC01");
            Assert.NotEqual(encrypted, EncryptDecrypt.EncryptL1("contraseña", "PC02"));
            Assert.Equal("contraseña", EncryptDecrypt.DecryptL1(encrypted, "PC01"));
            // A wrong key is expected to raise CryptographicException, and text that is not Base64
            // to raise FormatException.
            Assert.Throws<CryptographicException>(() => EncryptDecrypt.DecryptL1(encrypted, "PC02"));
            Assert.Throws<FormatException>(() => EncryptDecrypt.DecryptL1("no es base64!", "PC01"));
        }

        [Fact]
        public void JWTManagerValidatesOnlyTokensOfItsCertificate()
        {
            // The PFX carries the private key, so this manager can sign. The manager built from
            // the Cert export below has only the public key and can only verify.
            byte[] pfx = Certificate("CN=BriteVex").Export(X509ContentType.Pfx, "clave");
            var signer = new JWTManager(pfx, "clave");
            string token = signer.GenerateToken();

            Assert.True(signer.ValidateToken(token));
            Assert.True(new JWTManager(X509CertificateLoader.LoadPkcs12(pfx, "clave").Export(X509ContentType.Cert)).ValidateToken(token));
            // A certificate with another key, or a token with its last signature characters
            // altered, must make ValidateToken throw rather than return false.
            Assert.ThrowsAny<Exception>(() => new JWTManager(Certificate("CN=Otro").Export(X509ContentType.Pfx, "x"), "x").ValidateToken(token));
            Assert.ThrowsAny<Exception>(() => signer.ValidateToken(token.Substring(0, token.Length - 4) + "AAAA"));
        }

        private static X509Certificate2 Certificate(string subject)
        {
            // Self-signed RSA 2048 certificate, valid from a day ago to a day ahead, so it is
            // valid while the test runs.
            using (RSA rsa = RSA.Create(2048))
                return new CertificateRequest(subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        }

        [Fact]
        public async Task VirusUtilReportsWhatTheScanFound()
        {
            // The EICAR test string, which the scanner's signature list holds, so this file counts
            // one positive and the plain text none.
            byte[] eicar = Encoding.ASCII.GetBytes(@"X5O!P%@AP[4\PZX54(P^)7CC)7}$EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*");
            var infected = await VirusUtil.ScanFileAsync(eicar, "eicar.com");
            var clean = await VirusUtil.ScanFileAsync(Encoding.ASCII.GetBytes("archivo limpio"), "limpio.txt");

            Assert.Equal(1, (await VirusUtil.GetFileReportAsync(infected.ScanId)).Positives);
            Assert.Equal(0, (await VirusUtil.GetFileReportAsync(clean.ScanId)).Positives);
            // An unknown scan id is expected to come out of VirusUtil as a plain Exception with
            // this fixed message.
            var error = await Assert.ThrowsAsync<Exception>(() => VirusUtil.GetFileReportAsync("desconocido"));
            Assert.Equal("Exepcion al obtener reporte de virus", error.Message);
        }
    }
}
