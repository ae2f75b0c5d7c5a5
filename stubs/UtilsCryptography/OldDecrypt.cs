// Stands in for the maker's UtilsCryptography library (not published): OldDecrypt turns a
// backed-up configuration file (<component>_Resp.config) kept whole in encrypted form back into
// plain XML, in place (the whole file in CryptoProvider's format). A backup that is already plain
// XML is left as it is. Returns 1 on success, 0 when the file cannot be read or decrypted.
using System;
using System.IO;
using System.Xml;

namespace UtilsCryptography
{
    public static class OldDecrypt
    {
        public static int DecryptCompleteConfigurationFile(string path)
        {
            try
            {
                string content = File.ReadAllText(path);
                if (!content.TrimStart().StartsWith("<"))
                {
                    content = CryptoProvider.Decrypt(content.Trim());
                    new XmlDocument().LoadXml(content);
                    File.WriteAllText(path, content);
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
