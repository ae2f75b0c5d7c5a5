/*
 * Rewrites the configuration files of an installed server and its client tools so that their
 * folders, endpoints, credentials and settings match the folders stored in the Windows registry.
 * configuraReistalar restores decrypted backup copies and then patches them through small
 * XmlDocument helpers, each of which loads, edits and saves the file on its own. configura instead
 * rewrites files line by line, replacing any line that matches a key with a freshly built line,
 * and ends by adjusting mail settings. configuraBDADD fills the database credentials kept in
 * Program.Globals, reading Saci.exe.config when they are all empty, and then runs the database
 * setup. configura wraps each file in its own empty catch, so one failing file does not stop the
 * rest, while configuraReistalar stops at its first failure and writes the message to a text file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using UtilsCryptography;
using ScriptApplier;

namespace ConfiguradorSaci
{
    /// <summary>
    /// Keeps no instance state: every method reads the registry and the files afresh, and the only
    /// shared value is the static IPAddressSelected, which the IP selection step in configura uses.
    /// </summary>
    class saciConfig
    {
        /// <summary>
        /// Creates or truncates an empty file. The path is plain concatenation with no separator
        /// added, so aRuta must end in a separator; an empty aRuta puts the file in the current
        /// directory, as the error path of configuraReistalar does. Returns an empty string on
        /// success and the exception text on failure, so callers test for "" rather than catch.
        /// </summary>
        public string CreaArchivo(string aRuta, string aNombreArchivo)
        {
            try
            {

                StreamWriter vNuevoArchivo;
                // Opening and closing the writer at once is what creates the file or cuts an
                // existing one to zero length.
                vNuevoArchivo = new StreamWriter(aRuta + aNombreArchivo);
                vNuevoArchivo.Close();
                return "";
            }
            catch (Exception Ex)
            {
                return (Ex.ToString());
            }
        }

        /// <summary>
        /// Writes aContenido over the whole file, because the second StreamWriter argument false
        /// means overwrite, not append. It creates the file when missing and uses the same "" or
        /// exception-text return convention as CreaArchivo.
        /// </summary>
        static public string EscribirContenido(string aRuta, string aContenido)
        {
            try
            {
                StreamWriter vArchivo = new StreamWriter(aRuta, false);
                vArchivo.Write(aContenido);
                vArchivo.Close();
                return "";
            }
            catch (Exception ex)
            {
                return (ex.ToString());
            }

        }
        /// <summary>
        /// A relative path is resolved against the process's current directory, which is where
        /// configuraReistalar keeps its error file.
        /// </summary>
        static public bool ExisteArchivo(string aRuta)
        {
            return (File.Exists(aRuta));
        }

        /// <summary>
        /// Returns the parent folder of a path, with its trailing backslash. For example
        /// "C:\Data\Docs\" (length 13) starts at index 12, steps past that final backslash to 11,
        /// walks back to the backslash at 7, and keeps Substring(0, 8), which is "C:\Data\".
        /// "C:\Data\Docs" gives the same result. configura appends "index" to this result to reach
        /// a folder that sits beside the data folder.
        /// </summary>
        public string quitaUltimaCarpeta(string lastFolder)
        {
            string sCarpeta = "";
            int iUltima = lastFolder.Length - 1;
            sCarpeta = lastFolder;
            // A trailing separator is stepped over first; otherwise the loop below would stop at
            // once and return the input unchanged.
            if (sCarpeta[iUltima] == '\\')
            {
                iUltima--;
            }
            // The iUltima > 0 guard stops at the first character, so a path with no backslash
            // comes back as just its first character. An empty input fails earlier, on the index
            // of -1.
            while (iUltima > 0 && !(sCarpeta[iUltima] == '\\'))
            {
                iUltima--;
            }
            sCarpeta = sCarpeta.Substring(0, iUltima + 1);
            return sCarpeta;
        }

        /// <summary>
        /// Returns the tail of an XML line from the closing quote of its value attribute onward, so
        /// callers can swap in a new value and keep every attribute after it. For the line add
        /// key="X" value="abc" lockItem="true"/&gt; it returns the text starting with the quote
        /// after abc, that is "\" lockItem=\"true\"/&gt;". lastword starts as the default closing
        /// sequence.
        /// </summary>
        public string getlaststr(string line)
        {
            string lastword = "\"/>";
            int i = 0;
            if (line.Contains("value="))
            {
                // Adding 6, the length of "value=", puts i on the opening quote; the loop
                // increments before it tests, so it skips that quote and stops on the closing one.
                i = line.IndexOf("value=") + 6;
                while (i < line.Length)
                {
                    i++;
                    if (i < line.Length && line[i] == '\"')
                    { break; }
                }

            }
            // If the line has no "value=", i stays 0 and the whole line is returned. The default
            // closing sequence comes back only when the line is empty or no closing quote follows
            // the value.
            if (i < line.Length)
            { lastword = line.Substring(i); }

            return lastword;
        }

        /// <summary>
        /// Escapes the five XML special characters through SecurityElement.Escape so a value can go
        /// inside an attribute; for example a&amp;b"c becomes a&amp;amp;b&amp;quot;c. Null or empty
        /// input returns an empty string.
        /// </summary>
        public string encodeXMLCharacter(string line)
        {
            string resultado=string.Empty;
            if (line!=null && line!=string.Empty)
            {
                resultado = SecurityElement.Escape(line);
            }

            return resultado;
        }

        /// <summary>
        /// Returns the named attribute of the first node that matches the childItem XPath, or the
        /// string "true" when nothing matches. parentItem and element do not change the result.
        /// Like every helper below, it loads the file without PreserveWhitespace and saves it
        /// again, so the file's whitespace layout is normalized even when nothing else changes.
        /// </summary>
        private string GetAtribNode(string file, string parentItem, string childItem, string element, string atr)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            doc.SelectSingleNode(parentItem);
            XmlElement eld = (XmlElement)doc.SelectSingleNode(childItem);
            string res = "true";
            if (eld != null)
            {
                // The matched element must carry the attribute; otherwise the indexer yields null
                // and reading Value throws.
                res = eld.Attributes[atr].Value;
            }
            doc.Save(file);
            return res;

        }

        /// <summary>
        /// Removes only the first node that matches childItem, and does nothing when none matches.
        /// It returns true in both cases, so the result cannot tell whether a node was removed.
        /// Removing several nodes with the same key takes repeated calls.
        /// </summary>
        private bool DeleteNode(string file, string parentItem, string childItem, string element)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            doc.SelectSingleNode(parentItem);
            XmlElement eld = (XmlElement)doc.SelectSingleNode(childItem);
            if (eld != null)
            {
                eld.ParentNode.RemoveChild(eld);
            }
            doc.Save(file);
            return true;

        }

        /// <summary>
        /// Adds each attribute to the first node that matches childItem.
        /// XmlAttributeCollection.Append replaces an attribute of the same name, so this also acts
        /// as a set-or-replace, which is how configuraReistalar overwrites SaciSchemaVersion. It
        /// returns true when the node was found and false when it was not, and in that case the
        /// file is saved with no changes.
        /// </summary>
        private bool AddAttribute(string file, string childItem, List<Attribute> attributes)
        {

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlNode matchingNode = doc.SelectSingleNode(childItem);

            if (matchingNode != null)
            {
                foreach (var att in attributes)
                {
                    XmlAttribute addAtt = doc.CreateAttribute(att.name);
                    addAtt.Value = att.value;
                    matchingNode.Attributes.Append(addAtt);
                }
                doc.Save(file);
                return true;
            }
            else
            {
                doc.Save(file);
                return false;
            }
        }

        /// <summary>
        /// Inserts an element only when childItem matches nothing, which makes repeated runs
        /// harmless: an existing entry keeps its current value. It returns true only when a node
        /// was added. Callers rely on that result to decide whether a password still needs
        /// encrypting.
        /// </summary>
        private bool AddNode(string file, string parentItem, string childItem, string element, List<Attribute> attributes)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlNode parentNode = doc.SelectSingleNode(parentItem);
            XmlNode itm = doc.SelectSingleNode(childItem);
            if (itm == null)
            {
                // When the child is missing, the parent XPath must match; otherwise parentNode is
                // null and this line throws.
                XmlElement eld = parentNode.OwnerDocument.CreateElement(element);
                // Attributes are written in list order, which sets their order in the saved XML.
                foreach (var att in attributes)
                {
                    XmlAttribute addAtt = eld.OwnerDocument.CreateAttribute(att.name);
                    addAtt.Value = att.value;
                    eld.Attributes.Append(addAtt);
                }
                parentNode.AppendChild(eld.Clone());
                doc.Save(file);
                return true;
            }
            else
            {
                doc.Save(file);
                return false;
            }
        }

        /// <summary>
        /// Sets the attribute only when its current value is not empty. With the value "", as used
        /// for mask and tooltip, a filled attribute is cleared and an empty one stays empty. The
        /// element must carry the attribute, or the null indexer result throws.
        /// </summary>
        private void ModifyAttribute(string file, string element, string attribute, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlNode eld = doc.SelectSingleNode(element);
            if (eld != null)
            {
                if (eld.Attributes[attribute].Value != "")
                {
                    eld.Attributes[attribute].Value = value;
                }
            }
            doc.Save(file);
        }

        /// <summary>
        /// Replaces a non-empty attribute with CryptoProvider.Encrypt of itself, but only when
        /// encrypt is true. Callers pass the result of AddNode for a "_Crypto" marker entry, so the
        /// value is encrypted only on the run that first adds the marker. On later runs the marker
        /// already exists, AddNode returns false, and the stored value is left as it is.
        /// </summary>
        private void EncryptPassword(string file, string element, string attribute, bool encrypt)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlNode eld = doc.SelectSingleNode(element);
            if (eld != null)
            {
                if (eld.Attributes[attribute].Value != "")
                {
                    if (encrypt)
                    {
                        eld.Attributes[attribute].Value = CryptoProvider.Encrypt(eld.Attributes[attribute].Value);
                    }
                }
            }

            doc.Save(file);
        }

        /// <summary>
        /// Shared across instances and written by configura just before it shows the IP selection
        /// dialog. configura reads it back as the host for temporallyUri once the dialog closes.
        /// </summary>
        public static string IPAddressSelected = "";
        /// <summary>
        /// Grants read permission on appPath\directoryName by running cacls through cmd.exe.
        /// Path.Combine with an empty appPath leaves a relative directory name.
        /// </summary>
        public static void SetPermissions(string appPath, string directoryName)
        {
            Process proc = new Process();
            ProcessStartInfo procStart = new ProcessStartInfo();
            string straddr = Path.Combine(appPath, directoryName);
            procStart.FileName = "cmd.exe";
            procStart.Arguments = "/c cacls \"" + straddr + "\" /t /e /p Everyone:r &&cacls \"" + straddr + "\" /t /e /p Todos:r";
            // The runas verb asks for elevation when the process is started through the shell.
            procStart.Verb = "runas";
            proc.StartInfo = procStart;
            // Start returns without waiting, so the caller goes on with other work while the
            // grants are applied, and no exit code is checked.
            proc.Start();
        }

        /// <summary>
        /// Restores component configuration files from their "_Resp.config" backups and then brings
        /// them up to date. It finds the install root in the registry, decrypts each backup through
        /// OldDecrypt, copies it over the live ".config" file, and patches each component with
        /// AddNode, DeleteNode, ModifyAttribute, AddAttribute and EncryptPassword. Any exception,
        /// including a failed decryption, ends the run; the catch then writes only the message to
        /// InstallConfig_fp.txt in the current directory.
        /// </summary>
        public void configuraReistalar()
        {
            string vKeyDatos = "DIRECTORIOBASE";
            // The error file lives in the current directory, and a failed run leaves only the
            // exception message there.
            string fileerr = "InstallConfig_fp.txt";
            string netWRKDOC;
            List<string> paths = new List<string>();
            
            try
            {
                // Removes the error file left by an earlier run, so after this run the file exists
                // only if this run failed. A failure to delete it is ignored.
                if (ExisteArchivo(fileerr)) { try { File.Delete(fileerr); } catch (Exception) { } }
                netWRKDOC = "";
                // Registry.GetValue returns null when the key or value is missing. The second
                // lookup under Wow6432Node covers keys written by a 32-bit installer on 64-bit
                // Windows.
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }

                string addreg = "";
                // The base folder from the application-server key is used as it is.
                if (netWRKDOC != null && netWRKDOC != "")
                {
                    addreg = netWRKDOC;
                }
                else
                {
                    // Fallback: the formats key's base folder is uppercased and its FORMATOS
                    // DIGITALES part removed, giving the folder above it. For example
                    // C:\Apps\Formatos Digitales\ becomes C:\APPS\, which works because Windows
                    // paths are not case-sensitive.
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Formatos Digitales\\", vKeyDatos, null);
                    if (netWRKDOC == null)
                    {
                        netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Formatos Digitales\\", vKeyDatos, null);
                    }
                    addreg = netWRKDOC;
                    if (addreg != null)
                    {
                        addreg = addreg.ToUpper();
                        addreg = addreg.Replace("FORMATOS DIGITALES\\", "");
                        addreg = addreg.Replace("FORMATOS DIGITALES", "");
                    }
                }
                // With neither key present the method returns quietly, without writing the error
                // file.
                if (addreg == null || addreg == "")
                { return; }
                // Two roots under the install folder: the application-server folder and the
                // configurator folder.
                var pathADD = Path.Combine(addreg, @"Servidor de Aplicaciones");
                var pathConvertidor = Path.Combine(addreg, @"ConfiguradorADD");
                
                // Each entry is a path stem, not a file. The loop appends "_Resp.config" for the
                // backup and ".config" for the live file, so the Saci.exe stem targets
                // Saci.exe.config.
                paths.Add(Path.Combine(pathConvertidor, @"ConfigurationClient"));
                paths.Add(Path.Combine(pathADD, @"Saci"));
                paths.Add(Path.Combine(pathADD, @"Fiscal"));
                paths.Add(Path.Combine(pathADD, @"DigitalStorage"));
                paths.Add(Path.Combine(pathADD, @"AdminPAQ"));
                paths.Add(Path.Combine(pathADD, @"Delivery"));
                paths.Add(Path.Combine(pathADD, @"Reporting"));
                paths.Add(Path.Combine(pathADD, @"Security"));
                paths.Add(Path.Combine(pathADD, @"Saci.exe"));

                
                // Stems run in list order, so a failure on one stem stops the ones after it.
                foreach (string file in paths)
                {


                    // Only components whose backup exists are processed; the others are skipped
                    // silently.
                    if (File.Exists(file + "_Resp.config"))
                    {

                        // The shown code treats a return of 1 as success. Any other value throws
                        // below, which ends the whole run.
                        if (OldDecrypt.DecryptCompleteConfigurationFile(file + "_Resp.config") == 1)
                        {
                            // The decrypted backup's lines overwrite the live file, and the XML
                            // edits below then act on that fresh copy.
                            string[] lines = File.ReadAllLines(file + "_Resp.config");
                            File.WriteAllLines(file + ".config", lines);
                            // Component-specific edits are chosen by the stem's last segment. The
                            // Saci.exe stem matches none of these names; its edits run after the
                            // loop.
                            if (Path.GetFileName(file) == "DigitalStorage")
                            {
                                string parent = "//configuration/appSettings";
                                string child = "//configuration/appSettings/add[@key='Procesos']";
                                List<Attribute> attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "Procesos"));
                                attr.Add(new Attribute("value", "Compras|Gastos|Gastos fijos"));
                                attr.Add(new Attribute("lockItem", "true"));
                                // AddNode leaves an existing Procesos entry untouched, so a value
                                // already in the backup survives.
                                AddNode(file + ".config", parent, child, "add", attr);
                                // The list is cleared before reuse; without this the next entry
                                // would also get Procesos's key, value and lockItem.
                                attr.Clear();

                                child = "//configuration/appSettings/add[@key='DiasBusquedaResponsable']";
                                attr.Add(new Attribute("key", "DiasBusquedaResponsable"));
                                attr.Add(new Attribute("value", "90"));
                                AddNode(file + ".config", parent, child, "add", attr);
                            }

                            if (Path.GetFileName(file) == "Saci")
                            {
                                string parent = "//configuration/appSettings";
                                string childe1 = "//configuration/appSettings/add[@key='ProxyPassword_Crypto']";
                                string childe0 = "//configuration/appSettings/add[@key='ProxyPassword']";
                                List<Attribute> attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "ProxyPassword_Crypto"));
                                attr.Add(new Attribute("value", "true"));
                                attr.Add(new Attribute("lockItem", "true"));
                                // The marker entry ProxyPassword_Crypto is added only once. encArg
                                // is true only on that first insertion, so EncryptPassword
                                // encrypts ProxyPassword once and later runs do not encrypt the
                                // stored value again.
                                bool encArg = AddNode(file + ".config", parent, childe1, "add", attr);
                                EncryptPassword(file + ".config", childe0, "value", encArg);
                            }
                            if (Path.GetFileName(file) == "Fiscal")
                            {
                                string parent0 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription";
                                string parent = "//configuration/appSettings";
                                string childe1 = "//configuration/appSettings/add[@key='FtpSATPassword_Crypto']";
                                string childe0 = "//configuration/appSettings/add[@key='FtpSATPassword']";
                                List<Attribute> attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "FtpSATPassword_Crypto"));
                                attr.Add(new Attribute("value", "true"));
                                attr.Add(new Attribute("lockItem", "true"));
                                // Same marker-then-encrypt pattern as the Saci stem, here for
                                // FtpSATPassword.
                                bool encArg = AddNode(file + ".config", parent, childe1, "add", attr);
                                AddNode(file + ".config", parent, childe1, "add", attr);
                                EncryptPassword(file + ".config", childe0, "value", encArg);

                                childe1 = "//configuration/appSettings/add[@key='URLCancelacionCFD']";
                                // Each DeleteNode call removes one obsolete URL entry by key, and
                                // a missing key is skipped.
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLCancelacionCFDAdminPAQ']";
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLAdminPAQ']";
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLNominas']";
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLCancelacionCFDNominas']";
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLRetenciones']";
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLCancelacionRetenciones']";
                                DeleteNode(file + ".config", parent, childe1, "add");

                                //URLPACService
                                childe1 = "//configuration/appSettings/add[@key='URLPACService']";
                                attr = new List<Attribute>();
                                attr = new List<Attribute>();
                                // Added only when absent, so an existing URLPACService value is
                                // kept.
                                attr.Add(new Attribute("key", "URLPACService"));
                                attr.Add(new Attribute("value", "cfdi.com.mx"));
                                AddNode(file + ".config", parent, childe1, "add", attr);

                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='2.5']";
                                // Description entries are removed from a second section, so the
                                // parent path changes to parent0.
                                DeleteNode(file + ".config", parent0, childe1, "add");
                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='2.6']";
                                DeleteNode(file + ".config", parent0, childe1, "add");
                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='4.1']";
                                DeleteNode(file + ".config", parent0, childe1, "add");
                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='4.2']";
                                DeleteNode(file + ".config", parent0, childe1, "add");

                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='2.4']";
                                // ModifyAttribute only rewrites a description that is already
                                // non-empty; the literal, with its trailing tab, is stored as
                                // given.
                                ModifyAttribute(file + ".config", childe1, "description", "El certificado del comprobante corresponde a un CSD o FIEL\t");

                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='5.1']";
                                ModifyAttribute(file + ".config", childe1, "description", "En cargar Recibidos: El RFC del comprobante Recibido corresponde con el RFC del ADD\t");

                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='6.1']";
                                var attrb = new List<Attribute>();
                                attrb.Add(new Attribute("key", "6.1"));
                                attrb.Add(new Attribute("description", "En cargar Emitidos: El RFC del comprobante Emitido corresponde con el RFC del ADD\t"));
                                attrb.Add(new Attribute("value", "true"));
                                // New description entries, each added with its key, text and
                                // default value only when its key is missing.
                                AddNode(file + ".config", parent0, childe1, "add", attrb);

                                childe1 = "//configuration/appSettingsDescriptionManager/AppSettingsDescription/add[@key='7.1']";
                                attrb = new List<Attribute>();
                                attrb.Add(new Attribute("key", "7.1"));
                                attrb.Add(new Attribute("description", "Validar estructura de XML timbrados por el SAT "));
                                attrb.Add(new Attribute("value", "false"));
                                AddNode(file + ".config", parent0, childe1, "add", attrb);

                                childe1 = "//configuration/appSettings/add[@key='URLPSRDDBroker']";
                                // These two entries are deleted and then added again below. Unlike
                                // a bare AddNode, which keeps an existing value, this pair always
                                // ends up holding the literal values.
                                DeleteNode(file + ".config", parent, childe1, "add");
                                childe1 = "//configuration/appSettings/add[@key='URLPSRDDFileSharing']";
                                DeleteNode(file + ".config", parent, childe1, "add");

                                
                                childe1 = "//configuration/appSettings/add[@key='URLPSRDDBroker']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "URLPSRDDBroker"));
                                attr.Add(new Attribute("value", "https://servicios.sellarxml.com/Broker/BrokerService.svc/soap"));
                                AddNode(file + ".config", parent, childe1, "add", attr);
                                childe1 = "//configuration/appSettings/add[@key='URLPSRDDFileSharing']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "URLPSRDDFileSharing"));
                                attr.Add(new Attribute("value", "https://recepcion.sellarxml.com/PublicFileSharing/FileSharingService.svc/soap"));
                                AddNode(file + ".config", parent, childe1, "add", attr);

                                
                                childe1 = "//configuration/appSettings/add[@key='PathCatalogsDoctosDigitales']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "PathCatalogsDoctosDigitales"));
                                // This uses the raw registry value in netWRKDOC, not the adjusted
                                // addreg, as the folder in front of the Extras path.
                                attr.Add(new Attribute("value", netWRKDOC + @"\Extras\CatalogsDoctosDigitales.xml"));
                                AddNode(file + ".config", parent, childe1, "add", attr);

                                string childe3 = "//configuration/appSettings/add[@key='RetencionNameSpaceCancel']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "RetencionNameSpaceCancel"));
                                attr.Add(new Attribute("value", "http://www.sat.gob.mx/esquemas/retencionpago/1"));
                                attr.Add(new Attribute("lockItem", "true"));
                                // lockItem is written as a plain attribute on the new entry.
                                AddNode(file + ".config", parent, childe3, "add", attr);

                                //Eliminar los certificados del SAT por seguridad
                                childe1 = "//configuration/appSettings/add[@key='FTPCerSAT']";
                                DeleteNode(file + ".config", parent, childe1, "add");

                            }
                            if (Path.GetFileName(file) == "ConfigurationClient")
                            {
                                string parent = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection";
                                // The marker for the commercial database password is added
                                // disabled and with an empty value, and the password is then
                                // encrypted under the same first-insertion rule as above.
                                string childe1 = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='password_Crypto']";
                                string childe0 = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='password']";
                                List<Attribute> attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "password_Crypto"));
                                attr.Add(new Attribute("value", ""));
                                attr.Add(new Attribute("enabled", "false"));
                                bool encArg = AddNode(file + ".config", parent, childe1, "add", attr);
                                EncryptPassword(file + ".config", childe0, "value", encArg);

                                childe0 = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='provider']";
                                // The provider's options list is replaced only if it is currently
                                // non-empty.
                                ModifyAttribute(file + ".config", childe0, "options", "SQLNCLI.1=2005,SQLNCLI10.1=2008,SQLNCLI11.1=2012/2014/2017");

                                childe0 = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='servidor']";
                                // Clears mask and tooltip only where they currently hold text,
                                // because ModifyAttribute skips empty values.
                                ModifyAttribute(file + ".config", childe0, "mask", "");
                                ModifyAttribute(file + ".config", childe0, "tooltip", "");

                                childe1 = "//configuration/ServidorBDDComercial/ServidorBDDComercialSection/add[@key='servidor']";
                                List<Attribute> attrb = new List<Attribute>();
                                attrb.Add(new Attribute("show_on", "Servidor"));
                                // AddAttribute adds show_on, or replaces it when it is already
                                // there, on the servidor entry.
                                AddAttribute(file + ".config", childe1, attrb);

                                childe0 = "//configuration/SaciClient/SaciClientSection/add[@key='Saci']";
                                ModifyAttribute(file + ".config", childe0, "mask", "");
                                ModifyAttribute(file + ".config", childe0, "tooltip", "");

                                parent = "//configuration/AddViewer/AddViewerSection";
                                // Both viewer passwords follow the marker-then-encrypt pattern.
                                // encArg is reassigned so each password depends on its own marker.
                                childe1 = "//configuration/AddViewer/AddViewerSection/add[@key='AddAdminUserPswd_Crypto']";
                                childe0 = "//configuration/AddViewer/AddViewerSection/add[@key='AddAdminUserPswd']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "AddAdminUserPswd_Crypto"));
                                attr.Add(new Attribute("value", ""));
                                attr.Add(new Attribute("enabled", "false"));
                                encArg = AddNode(file + ".config", parent, childe1, "add", attr);
                                EncryptPassword(file + ".config", childe0, "value", encArg);

                                parent = "//configuration/AddViewer/AddViewerSection";
                                childe1 = "//configuration/AddViewer/AddViewerSection/add[@key='AppUserPswd_Crypto']";
                                childe0 = "//configuration/AddViewer/AddViewerSection/add[@key='AppUserPswd']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "AppUserPswd_Crypto"));
                                attr.Add(new Attribute("value", ""));
                                attr.Add(new Attribute("enabled", "false"));
                                encArg = AddNode(file + ".config", parent, childe1, "add", attr);
                                EncryptPassword(file + ".config", childe0, "value", encArg);

                                parent = "//configuration/SaciClient/SaciClientSection";
                                childe1 = "//configuration/SaciClient/SaciClientSection/add[@key='SsciPort']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "SsciPort"));
                                attr.Add(new Attribute("value", "9083"));
                                attr.Add(new Attribute("enabled", "true"));
                                attr.Add(new Attribute("type", "integer"));
                                attr.Add(new Attribute("description", "SSCi Puerto servicios WEB:"));
                                // The two SSCi port entries and the two endpoint entries below are
                                // added only when missing; existing ports and endpoints are kept.
                                AddNode(file + ".config", parent, childe1, "add", attr);

                                childe1 = "//configuration/SaciClient/SaciClientSection/add[@key='SsciSSLPort']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "SsciSSLPort"));
                                attr.Add(new Attribute("value", "9084"));
                                attr.Add(new Attribute("enabled", "true"));
                                attr.Add(new Attribute("type", "integer"));
                                attr.Add(new Attribute("description", "SSCi con seguridad (SSL):"));
                                AddNode(file + ".config", parent, childe1, "add", attr);

                                childe1 = "//configuration/SaciClient/SaciClientSection/add[@key='SsciEndPoint']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "SsciEndPoint"));
                                attr.Add(new Attribute("value", "http://127.0.0.1:9082/ssci/"));
                                attr.Add(new Attribute("enabled", "false"));
                                AddNode(file + ".config", parent, childe1, "add", attr);

                                childe1 = "//configuration/SaciClient/SaciClientSection/add[@key='SsciEndPointSSL']";
                                attr = new List<Attribute>();
                                attr.Add(new Attribute("key", "SsciEndPointSSL"));
                                attr.Add(new Attribute("value", "http://127.0.0.1:9083/ssci/"));
                                attr.Add(new Attribute("enabled", "false"));
                                AddNode(file + ".config", parent, childe1, "add", attr);
                            }
                        }
                        else
                        {
                            // Thrown inside the try, this ends the loop and every later step; the
                            // catch at the end turns it into the error file.
                            throw new Exception("No fué posible desencriptar los archivos de configuración de componentes.");
                        }
                    }

                }

                // Runs once the loop is done, whenever Saci.exe.config exists, even if that stem
                // had no backup to restore.
                if (File.Exists(Path.Combine(pathADD, @"Saci.exe.config")))
                {
                    string childe1 = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IDigitalStorage']";
                    var attr = new List<Attribute>();
                    // 2147483647 is Int32.MaxValue, the largest message size the binding setting
                    // accepts.
                    attr.Add(new Attribute("maxReceivedMessageSize", "2147483647"));
                    AddAttribute(Path.Combine(pathADD, @"Saci.exe.config"), childe1, attr);
                    // Each binding edit reuses attr, so it is cleared before the next list is
                    // built.
                    attr.Clear();

                    childe1 = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IDelivery']";
                    attr.Add(new Attribute("transferMode", "Streamed"));
                    // 65536 bytes is 64 KiB, the buffer size set together with streamed transfer.
                    attr.Add(new Attribute("maxBufferSize", "65536"));
                    attr.Add(new Attribute("maxReceivedMessageSize", "2147483647"));
                    AddAttribute(Path.Combine(pathADD, @"Saci.exe.config"), childe1, attr);
                    attr.Clear();

                    childe1 = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IStampService']";
                    attr.Add(new Attribute("transferMode", "Streamed"));
                    attr.Add(new Attribute("maxBufferSize", "65536"));
                    attr.Add(new Attribute("maxReceivedMessageSize", "2147483647"));
                    AddAttribute(Path.Combine(pathADD, @"Saci.exe.config"), childe1, attr);
                    attr.Clear();


                    // Without a leading // the path is evaluated from the document node, so it
                    // still starts at the root configuration element.
                    string parent0 = "configuration/system.serviceModel/bindings/basicHttpBinding";
                    childe1 = "//configuration/system.serviceModel/bindings/basicHttpBinding/binding[@name='BasicHttpBinding_IStampServiceDocStyle']";
                    attr.Add(new Attribute("name", "BasicHttpBinding_IStampServiceDocStyle"));
                    attr.Add(new Attribute("sendTimeout", "00:05:00"));
                    attr.Add(new Attribute("receiveTimeout", "00:05:00"));
                    // The DocStyle binding is created only if missing, and before the endpoint
                    // below, which names it in bindingConfiguration.
                    AddNode(Path.Combine(pathADD, @"Saci.exe.config"), parent0, childe1, "binding", attr);
                    attr.Clear();

                    parent0 = "configuration/system.serviceModel/client";
                    childe1 = "//configuration/system.serviceModel/client/endpoint[@name='BasicHttpBinding_IStampServiceDocStyle']";

                    attr.Add(new Attribute("address", "http://127.0.0.1:9080/saci/fiscalDocStyle"));
                    attr.Add(new Attribute("binding", "basicHttpBinding"));
                    attr.Add(new Attribute("bindingConfiguration", "BasicHttpBinding_IStampServiceDocStyle"));
                    attr.Add(new Attribute("contract", "FiscalDocStyleService.IStampServiceDocStyle"));
                    attr.Add(new Attribute("name", "BasicHttpBinding_IStampServiceDocStyle"));
                    // The endpoint's bindingConfiguration and name both repeat the binding name
                    // added above; the three strings must stay equal.
                    AddNode(Path.Combine(pathADD, @"Saci.exe.config"), parent0, childe1, "endpoint", attr);
                    attr.Clear();

                    parent0 = "configuration/appSettings";
                    childe1 = "//configuration/appSettings/add[@key='SaciSchemaVersion']";
                    // Replaces the value attribute of an existing SaciSchemaVersion entry; if the
                    // entry is missing, nothing is added.
                    attr.Add(new Attribute("value", "1.1.3.2"));
                    AddAttribute(Path.Combine(pathADD, @"Saci.exe.config"), childe1, attr);

                }
            }
            catch (Exception Exx) { CreaArchivo("", fileerr); EscribirContenido(fileerr, Exx.Message); }
        }

        private List<IPAddressInformation> getValidIpList()
        {
            List<IPAddressInformation> ipList = new List<System.Net.NetworkInformation.IPAddressInformation>();

            try
            {
                NetworkInterface[] netinterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (var netinterface in netinterfaces)
                {
                    // Interfaces of type Wireless80211 are skipped, so their addresses are never
                    // offered.
                    if (netinterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        continue;
                    }

                    UnicastIPAddressInformationCollection netinterfaceips = netinterface.GetIPProperties().UnicastAddresses;
                    ipList.AddRange(netinterfaceips.Where(interfaceIp => interfaceIp.Address.AddressFamily == AddressFamily.InterNetwork && interfaceIp.IsDnsEligible && interfaceIp.Address.ToString().Length > 7 && !interfaceIp.Address.ToString().Contains("ocal") && !interfaceIp.Address.ToString().Contains("127.0.0.1")));
                }
            }
            catch { }

            return ipList;
        }
        /// <summary>
        /// Reads valueName from the first key, then from the second when the first gives null, and
        /// returns an empty string rather than null when neither exists. Callers can therefore
        /// combine the result into paths without a null check; an empty result yields paths
        /// relative to the current directory.
        /// </summary>
        private string getFromRegistryWorkingPath(string keyNameToTry1, string keyNameToTry2, string valueName)
        {
            string path = (string)Registry.GetValue(keyNameToTry1, valueName, null);
            if (path == null)
            {
                path = (string)Registry.GetValue(keyNameToTry2, valueName, null);
            }
            if (path == null)
            {
                path = string.Empty;
            }
            return path;
        }


        /// <summary>
        /// Rewrites about a dozen configuration files by plain text replacement, one file per try
        /// block. Each block finds its base folders in the registry, picks the first existing
        /// candidate file, and builds new text in which every line that matches a key is replaced
        /// by a standard add line, while all other lines are copied unchanged. A missing registry
        /// value or file throws inside its block and only that file is skipped. The method first
        /// launches permission grants and ends with the mail settings step.
        /// </summary>
        public void configura()
        {
            #region Constantes
            // Candidate file names. The folder constants end in a backslash so that
            // Path.Combine(base, folder + name) yields base\folder\name.
            string vKeyDataReporting = "ReportingCloud.Designer.exe.config";
            string vKeyDataFormatosDigitales = "FormatosDigitales.exe.config";
            string vKeyDataReportingViewer = "ReportingCloud.Viewer.exe.config";
            string vKeyDataViewer = "Visor.exe.config";
            string vKeyDataReportFromViewer = "ReportFromViewer.exe.config";
            string vKeyDataSaci = "Saci.exe.config";
            string vKeyDataSaciBinario = "Saci.config";
            string vKeyDataReportingBinario = "Reporting.config";
            string vKeyDataDS = "DigitalStorage.config";
            string vKeyDataFiscal = "Fiscal.config";
            string vKeyDataDelivery = "Delivery.config";
            string vKeyDataSecurity = "Security.config";
            string vKeyDataAlmacenDigital = "Importador_Documentos.exe.config";
            string vKeyDataADD = @"Servidor de Aplicaciones\";
            string vKeyDataConvertidor = @"ConvertidorADD\";
            // DIRECTORIODATOS names the data folder value and DIRECTORIOBASE the install folder
            // value; each block reads one or both.
            string vKeyDatos = "DIRECTORIODATOS";
            string vKeyDatosBinario = "DIRECTORIOBASE";
            string vKeyTipoInstalacion = "TIPOINSTALACION";
            // Host placed in every rewritten endpoint, so those endpoints point at the local
            // machine.
            string vKeyDatosServerName = "127.0.0.1";
            #endregion
            string netWRKDOC;
            netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
            if (netWRKDOC == null)
            {
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
            }
            string binaryFolder, binaryFolderDS;
            string binaryFolderAC;
            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                string file = "";
                StringBuilder strB = new StringBuilder();

                // Comes back empty rather than null when the key is missing, so the grants then
                // use relative folder names.
                string pathCAD = getFromRegistryWorkingPath("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Almacen Digital\\", "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Almacen Digital\\", vKeyDatosBinario);

                // Seven asynchronous grant commands are started before any file is rewritten.
                SetPermissions(pathCAD, "ClienteADD");
                SetPermissions(pathCAD, "ConfiguradorADD");
                SetPermissions(pathCAD, "Formatos Digitales");
                SetPermissions(pathCAD, "Hoja Electronica ADD");
                SetPermissions(pathCAD, "Reconstruye Asociacion");
                SetPermissions(pathCAD, "Servidor de Aplicaciones");
                SetPermissions(pathCAD, "ConvertidorADD");
                // Candidate order: the file under the application-server subfolder, then under the
                // base folder, then base\app.config. The same order is used in every block below.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSaciBinario)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSaciBinario);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataSaciBinario)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataSaciBinario);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }

                string fline = "";
                // Reading the file before the folder checks means a missing file also skips the
                // block.
                string[] lines = File.ReadAllLines(file);
                // Ensures a trailing backslash so plain concatenation gives valid paths. A null or
                // empty registry value throws here and the block is skipped.
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                // Here bff is the base folder itself. Later blocks add the application-server
                // subfolder to it.
                string bff = binaryFolderAC;

                // For each line, the first matching branch wins, so the order of the tests
                // matters. A matched line is rebuilt from scratch with four spaces of indentation,
                // so any other attributes it had are dropped. Every output line ends in CRLF.
                foreach (string line in lines)
                {
                    // & on booleans evaluates all three tests without short-circuiting; the result
                    // is the same as with &&.
                    if (line.Contains("ReportingPath") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"ReportingPath\" value=\"" + bff + @"Reportes\Formatos Digitales\reportes_Servidor" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + bff + @"Reportes\Formatos Digitales\reportes_Servidor\Temp" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + bff + @"Reportes\Formatos Digitales\reportes_Servidor\Xml" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(bff, @"Reportes\Formatos Digitales\reportes_Servidor\DATA") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("ReportingEndPoint") & line.Contains("9080/saci") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"ReportingEndPoint\" value=\"http://" + vKeyDatosServerName + ":9080/saci/reporting\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("SessionsEndPoint") & line.Contains("9080/saci") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"SessionsEndPoint\" value=\"http://" + vKeyDatosServerName + ":9080/saci/sessions\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("ServiceLoader") & line.Contains("ServiceLoader.xml") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"ServiceLoader\" value=\"" + bff + "ServiceLoader.xml\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("AdminpaqEndPoint") & line.Contains("9080/saci") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"AdminpaqEndPoint\" value=\"http://" + vKeyDatosServerName + ":9080/saci/adminpaq\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");


                }
                // Overwrites the file with the rebuilt text, which always ends in CRLF even if the
                // original had no final newline.
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }
            // The client data folder from the formats key, used for the client-side paths in the
            // next block.
            binaryFolder = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Formatos Digitales\\", vKeyDatos, null);
            if (binaryFolder == null)
            {
                binaryFolder = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Formatos Digitales\\", vKeyDatos, null);
            }

            try
            {
                // The client install folder, where the four client configuration files are looked
                // for.
                binaryFolderDS = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Formatos Digitales\\", vKeyDatosBinario, null);
                if (binaryFolderDS == null)
                {
                    binaryFolderDS = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Formatos Digitales\\", vKeyDatosBinario, null);
                }
                string file = "";
                StringBuilder strB = new StringBuilder();
                // The first client file is the main executable's config, with the designer's
                // config as second choice.
                if (File.Exists(Path.Combine(binaryFolderDS, vKeyDataFormatosDigitales)))
                {
                    file = Path.Combine(binaryFolderDS, vKeyDataFormatosDigitales);
                }
                else if (File.Exists(Path.Combine(binaryFolderDS, vKeyDataReporting)))
                {
                    file = Path.Combine(binaryFolderDS, vKeyDataReporting);
                }
                else
                {
                    file = Path.Combine(binaryFolderDS, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                // Both folders need a trailing backslash before the lines are rebuilt.
                if (binaryFolder[binaryFolder.Length - 1] != '\\') { binaryFolder = binaryFolder + "\\"; }
                if (binaryFolderDS[binaryFolderDS.Length - 1] != '\\') { binaryFolderDS = binaryFolderDS + "\\"; }
                foreach (string line in lines)
                {
                    if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        // Client paths are placed directly under the data folder, for example
                        // C:\Data\ gives C:\Data\REPORTES_Cliente.
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + Path.Combine(binaryFolder, @"REPORTES_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(binaryFolder, @"DATA_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + Path.Combine(binaryFolder, @"diccionario_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrl\"") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrl\" value=\"http://" + vKeyDatosServerName + ":9080/saci/reporting\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlSesion") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlSesion\" value=\"http://" + vKeyDatosServerName + ":9080/saci/sessions\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlAdminpaq") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlAdminpaq\" value=\"http://" + vKeyDatosServerName + ":9080/saci/adminpaq\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
                // The same rewrite is repeated for the viewer config. When it is missing,
                // base\app.config is rewritten in its place.
                file = "";
                if (File.Exists(Path.Combine(binaryFolderDS, vKeyDataReportingViewer)))
                {
                    file = Path.Combine(binaryFolderDS, vKeyDataReportingViewer);
                }
                else
                {
                    file = Path.Combine(binaryFolderDS, @"app.config");
                }
                fline = "";
                lines = File.ReadAllLines(file);
                // binaryFolder already ends in a backslash here, so this check changes nothing.
                if (binaryFolder[binaryFolder.Length - 1] != '\\') { binaryFolder = binaryFolder + "\\"; }
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + Path.Combine(binaryFolder, @"REPORTES_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(binaryFolder, @"DATA_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + Path.Combine(binaryFolder, @"diccionario_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrl\"") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrl\" value=\"http://" + vKeyDatosServerName + ":9080/saci/reporting\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlSesion") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlSesion\" value=\"http://" + vKeyDatosServerName + ":9080/saci/sessions\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlAdminpaq") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlAdminpaq\" value=\"http://" + vKeyDatosServerName + ":9080/saci/adminpaq\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
                file = "";
                // Third client file, with the same rules and the same app.config fallback.
                if (File.Exists(Path.Combine(binaryFolderDS, vKeyDataViewer)))
                {
                    file = Path.Combine(binaryFolderDS, vKeyDataViewer);
                }
                else
                {
                    file = Path.Combine(binaryFolderDS, @"app.config");
                }
                fline = "";
                lines = File.ReadAllLines(file);
                if (binaryFolder[binaryFolder.Length - 1] != '\\') { binaryFolder = binaryFolder + "\\"; }
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + Path.Combine(binaryFolder, @"REPORTES_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(binaryFolder, @"DATA_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + Path.Combine(binaryFolder, @"diccionario_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrl\"") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrl\" value=\"http://" + vKeyDatosServerName + ":9080/saci/reporting\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlSesion") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlSesion\" value=\"http://" + vKeyDatosServerName + ":9080/saci/sessions\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlAdminpaq") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlAdminpaq\" value=\"http://" + vKeyDatosServerName + ":9080/saci/adminpaq\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
                file = "";
                // Fourth client file, with the same rules.
                if (File.Exists(Path.Combine(binaryFolderDS, vKeyDataReportFromViewer)))
                {
                    file = Path.Combine(binaryFolderDS, vKeyDataReportFromViewer);
                }
                else
                {
                    file = Path.Combine(binaryFolderDS, @"app.config");
                }
                fline = "";
                lines = File.ReadAllLines(file);
                if (binaryFolder[binaryFolder.Length - 1] != '\\') { binaryFolder = binaryFolder + "\\"; }
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + Path.Combine(binaryFolder, @"REPORTES_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(binaryFolder, @"DATA_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + Path.Combine(binaryFolder, @"diccionario_Cliente") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrl\"") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrl\" value=\"http://" + vKeyDatosServerName + ":9080/saci/reporting\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlSesion") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlSesion\" value=\"http://" + vKeyDatosServerName + ":9080/saci/sessions\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("applicationServerUrlAdminpaq") & line.Contains("9080/saci") & line.Contains("<add key="))
                    {
                        fline = "     <add key=\"applicationServerUrlAdminpaq\" value=\"http://" + vKeyDatosServerName + ":9080/saci/adminpaq\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();

            }
            catch { }

            try
            {
                // The folders are read again from the registry because each block is independent
                // of the ones before it.
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }
                string file = "";
                StringBuilder strB = new StringBuilder();
                // This block targets Saci.exe.config, the main server configuration.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSaci)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSaci);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataSaci)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataSaci);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                // Database values come from the shared globals, which configuraBDADD may have
                // filled from this same file.
                string DBServerName = Program.Globals.instanciaBDADD;
                string DBUserName = Program.Globals.usuarioBDADD;
                string DBPassword = Program.Globals.passBDADD;
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                // bff points inside the application-server subfolder, for example C:\Base\ gives
                // C:\Base\Servidor de Aplicaciones\.
                string bff = binaryFolderAC + vKeyDataADD;
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("ReportingPath") & line.Contains("<add") & line.Contains("/>"))
                    {
                        // Unlike the earlier blocks, these lines keep everything after the old
                        // value through getlaststr, so attributes such as lockItem survive the
                        // rewrite.
                        fline = "    <add key=\"ReportingPath\" value=\"" + netWRKDOC + @"Reportes\Formatos Digitales\reportes_Servidor" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + netWRKDOC + @"Reportes\Formatos Digitales\reportes_Servidor\TEMP" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + netWRKDOC + @"Reportes\Formatos Digitales\reportes_Servidor\XML" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(netWRKDOC, @"Reportes\Formatos Digitales\reportes_Servidor\DATA") + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("SaciEndPoint") & line.Contains("9080/saci") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"SaciEndPoint\" value=\"http://" + vKeyDatosServerName + ":9080/saci" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("ServiceLoader") & line.Contains("ServiceLoader.xml") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"ServiceLoader\" value=\"" + bff + "ServiceLoader.xml" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("temporally") & line.Contains("HttpDefault") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"temporally\" value=\"" + bff + @"HttpDefault\temporally" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("ApplicationPath") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"ApplicationPath\" value=\"" + bff + "HttpDefault" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("indexLocationPath") & line.Contains("index") & line.Contains("<add"))
                    {
                        // quitaUltimaCarpeta gives the parent of the data folder, so the index
                        // folder sits beside it; C:\Base\Data\ gives C:\Base\index.
                        fline = "    <add key=\"indexLocationPath\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("pathLocalDS") & line.Contains("value") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"pathLocalDS\" value=\"" + bff + @"Extras\dsl\" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathErrorDictionary") & line.Contains("Error") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathErrorDictionary\" value=\"" + bff + @"ErrorDictionary.xml" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathXSD") & line.Contains("localxsd") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathXSD\" value=\"" + bff + @"Extras\schemas\localxsd\" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("UrlLocalHttp") & line.Contains("localxsd") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"UrlLocalHttp\" value=\"" + bff + @"Extras\schemas\localxsd\" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("pathCerSAT") & line.Contains("CertificadoSAT") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"pathCerSAT\" value=\"" + bff + @"Extras\CertificadoSAT\" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("FullPathCSDUpload") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"FullPathCSDUpload\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\CSD.txt" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("FullPathFoliosCFDUpload") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"FullPathFoliosCFDUpload\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\FoliosCFD.txt" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathXSLT") & line.Contains("localxslt") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathXSLT\" value=\"" + bff + @"Extras\schemas\localxslt\" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathCatalogsDoctosDigitales") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathCatalogsDoctosDigitales\" value=\"" + bff + @"Extras\CatalogsDoctosDigitales.xml" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("pathDictionaryFix") & line.Contains(" ") & line.Contains("<add"))
                    {
                        // pathDictionaryFix is set to the application-server subfolder itself.
                        fline = "    <add key=\"pathDictionaryFix\" value=\"" + bff + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("EmailProvidersConfiguration") & line.Contains("EmailProvidersConfiguration.xml") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"EmailProvidersConfiguration\" value=\"" + bff + @"EmailProvidersConfiguration.xml" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("RelationshipFeaturesList") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"RelationshipFeaturesList\" value=\"" + bff + @"RelationshipFeaturesList.xml" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("DBServerName") & line.Contains("<add") && DBServerName != "")
                    {
                        // The value is escaped, so a character such as & or a quote cannot break
                        // the attribute. These lines are rebuilt without getlaststr, so any extra
                        // attributes are dropped.
                        fline = "    <add key=\"DBServerName\" value=\"" + encodeXMLCharacter(DBServerName) + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("DBUserName") & line.Contains("<add") && DBUserName != "")
                    {
                        fline = "    <add key=\"DBUserName\" value=\"" + encodeXMLCharacter(DBUserName) + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("DBPassword") & line.Contains("<add") && DBPassword != "")
                    {
                        fline = "    <add key=\"DBPassword\" value=\"" + encodeXMLCharacter(DBPassword) + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("DB_Directory") & line.Contains("<add") & line.Contains("connectionString") && DBServerName != "")
                    {
                        // The connection string uses integrated security, so only the escaped
                        // server name goes into it, not the user or password.
                        fline = "    <add name=\"DB_Directory\" connectionString=\"Data Source=" + encodeXMLCharacter(DBServerName) + ";Initial Catalog=DB_Directory;Integrated Security=true;\" providerName=\"System.Data.SqlClient\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("MASTER") & line.Contains("<add") & line.Contains("connectionString") && DBServerName != "")
                    {
                        fline = "    <add name=\"MASTER\" connectionString=\"Data Source=" + encodeXMLCharacter(DBServerName) + ";Initial Catalog=master;Integrated Security=true;\" providerName=\"System.Data.SqlClient\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }

            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }
                string file = "";
                StringBuilder strB = new StringBuilder();
                // Reporting.config gets only the four report paths, under the data folder.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataReportingBinario)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataReportingBinario);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataReportingBinario)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataReportingBinario);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("ReportingPath") & line.Contains("<add") & line.Contains("/>"))
                    {
                        // No getlaststr here, so the rebuilt line ends the element right after the
                        // value.
                        fline = "    <add key=\"ReportingPath\" value=\"" + netWRKDOC + @"Reportes\Formatos Digitales\reportes_Servidor" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("reportingPathTemp") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"reportingPathTemp\" value=\"" + netWRKDOC + @"Reportes\Formatos Digitales\reportes_Servidor\TEMP" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutadiccionario") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutadiccionario\" value=\"" + netWRKDOC + @"Reportes\Formatos Digitales\reportes_Servidor\XML" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("rutaXMLdata") & line.Contains("<add") & line.Contains("/>"))
                    {
                        fline = "    <add key=\"rutaXMLdata\" value=\"" + Path.Combine(netWRKDOC, @"Reportes\Formatos Digitales\reportes_Servidor\DATA") + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }

            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }
                string file = "";
                StringBuilder strB = new StringBuilder();
                // Saci.config is rewritten a second time, now for endpoints, service loader paths
                // and temporallyUri, on top of the edits made by the first block.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSaciBinario)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSaciBinario);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataSaciBinario)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataSaciBinario);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                string bff = binaryFolderAC + vKeyDataADD;
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("SaciEndPoint") & line.Contains("9080/saci") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"SaciEndPoint\" value=\"http://" + vKeyDatosServerName + ":9080/saci" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("ServiceLoader") & line.Contains("ServiceLoader.xml") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"ServiceLoader\" value=\"" + bff + "ServiceLoader.xml" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("temporally") & line.Contains("HttpDefault") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"temporally\" value=\"" + bff + @"HttpDefault\temporally" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("temporallyUri") & line.Contains("temporally") & line.Contains("<add"))
                    {
                        string tmpAdrs = string.Empty;
                        // Install type from the registry under both views; a missing value is null
                        // and does not equal "301".
                        var pathTipoInstalacion = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Almacen Digital\\", vKeyTipoInstalacion, null);
                        if (pathTipoInstalacion == null)
                        {
                            pathTipoInstalacion = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Almacen Digital\\", vKeyTipoInstalacion, null);
                        }
                        // For install type "301" the loopback address is used and no interfaces
                        // are read.
                        if (pathTipoInstalacion == "301")
                        {
                            tmpAdrs = "127.0.0.1";
                        }
                        else
                        {
                            try
                            {
                                // Uses the same address filter as getValidIpList.
                                var ipList = new List<IPAddressInformation>();
                                NetworkInterface[] netinterfaces = NetworkInterface.GetAllNetworkInterfaces();
                                foreach (var netinterface in netinterfaces)
                                {
                                    if (netinterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                                    {
                                        continue;
                                    }

                                    UnicastIPAddressInformationCollection netinterfaceips = netinterface.GetIPProperties().UnicastAddresses;
                                    ipList.AddRange(netinterfaceips.Where(interfaceIp => interfaceIp.Address.AddressFamily == AddressFamily.InterNetwork && interfaceIp.IsDnsEligible && interfaceIp.Address.ToString().Length > 7 && !interfaceIp.Address.ToString().Contains("ocal") && !interfaceIp.Address.ToString().Contains("127.0.0.1")));
                                }
                                // With exactly one candidate address it is used without asking the
                                // user.
                                if (ipList.Count == 1)
                                {
                                    tmpAdrs = ipList[0].Address.ToString();
                                }
                                else
                                {
                                    // With zero or several candidates a modal dialog is shown,
                                    // filled with each address and preset to the first one.
                                    using (FrmSeleccionIP selectIP = new FrmSeleccionIP())
                                    {
                                        selectIP.mIPClear();
                                        foreach (var ip in ipList)
                                        {
                                            selectIP.mIPADDItem(ip.Address.ToString());
                                        }
                                        // The first address, or an empty string when there are
                                        // none, becomes the default before the dialog opens.
                                        IPAddressSelected = ipList.Count > 0 ? ipList[0].Address.ToString() : string.Empty;
                                        selectIP.mIPADDtext(IPAddressSelected);
                                        selectIP.ShowDialog();
                                        // The host is whatever IPAddressSelected holds once
                                        // ShowDialog returns.
                                        tmpAdrs = IPAddressSelected;
                                    }
                                }
                            }
                            catch { }
                        }
                        // The [port] text is written literally into the value. If the address
                        // lookup threw, tmpAdrs is still empty and the host part is blank.
                        fline = "    <add key=\"temporallyUri\" value=\"http://" + tmpAdrs + ":[port]/temporally/" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("ApplicationPath") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"ApplicationPath\" value=\"" + bff + "HttpDefault" + getlaststr(line);
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }

            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }
                string file = "";
                StringBuilder strB = new StringBuilder();
                // DigitalStorage.config: path lines are rebuilt and two required entries are
                // guaranteed.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataDS)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataDS);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataDS)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataDS);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                string bff = binaryFolderAC + vKeyDataADD;
                strB.Clear();
                // Track whether each required key was met, so that missing ones can be inserted at
                // the end of the section.
                bool procesos = false;
                bool DiasBusquedaResponsable = false;
                foreach (string line in lines)
                {
                    if (line.Contains("indexLocationPath") & line.Contains("index") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"indexLocationPath\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("pathLocalDS") & line.Contains("value") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"pathLocalDS\" value=\"" + bff + @"Extras\dsl\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathErrorDictionary") & line.Contains("Error") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathErrorDictionary\" value=\"" + bff + @"ErrorDictionary.xml" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathXSD") & line.Contains("localxsd") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathXSD\" value=\"" + bff + @"Extras\schemas\localxsd\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("UrlLocalHttp") & line.Contains("localxsd") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"UrlLocalHttp\" value=\"" + bff + @"Extras\schemas\localxsd\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("pathCerSAT") & line.Contains("CertificadoSAT") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"pathCerSAT\" value=\"" + bff + @"Extras\CertificadoSAT\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("Procesos") & line.Contains("<add"))
                    {
                        // Any add line that mentions Procesos is replaced with the fixed value and
                        // lockItem.
                        fline = "    <add key=\"Procesos\" value=\"Compras|Gastos|Gastos fijos\" lockItem=\"true\" />";
                        strB.Append(fline + "\r\n");
                        procesos = true;
                    }
                    else
                    if (line.Contains("DiasBusquedaResponsable") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"DiasBusquedaResponsable\" value=\"90\" />";
                        strB.Append(fline + "\r\n");
                        DiasBusquedaResponsable = true;
                    }
                    else
                    {
                        // When the closing appSettings tag arrives and a key was not seen, its
                        // line is inserted just before the tag, DiasBusquedaResponsable first and
                        // then Procesos. A key that appears after the tag counts as not seen.
                        if (line.Contains("</appSettings>") && !DiasBusquedaResponsable)
                        {
                            fline = "    <add key=\"DiasBusquedaResponsable\" value=\"90\" />";
                            strB.Append(fline + "\r\n");
                            DiasBusquedaResponsable = true;
                        }

                        if (line.Contains("</appSettings>") && !procesos)
                        {
                            fline = "    <add key=\"Procesos\" value=\"Compras|Gastos|Gastos fijos\" lockItem=\"true\" />";
                            strB.Append(fline + "\r\n");
                            procesos = true;
                        }
                        strB.Append(line + "\r\n");
                    }
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }

            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }

                string file = "";
                StringBuilder strB = new StringBuilder();
                
                // Fiscal.config: upload file paths under the index folder, plus stylesheet and
                // catalog paths.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataFiscal)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataFiscal);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataFiscal)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataFiscal);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                string bff = binaryFolderAC + vKeyDataADD;
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("FullPathCSDUpload") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"FullPathCSDUpload\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\CSD.txt" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("FullPathFoliosCFDUpload") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"FullPathFoliosCFDUpload\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\FoliosCFD.txt" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathXSLT") & line.Contains("localxslt") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathXSLT\" value=\"" + bff + @"Extras\schemas\localxslt\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                        if (line.Contains("PathCatalogsDoctosDigitales") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"PathCatalogsDoctosDigitales\" value=\"" + bff + @"Extras\CatalogsDoctosDigitales.xml" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }



            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }

                string file = "";
                StringBuilder strB = new StringBuilder();
                // Delivery.config: the dictionary folder and the mail provider file path.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataDelivery)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataDelivery);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataDelivery)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataDelivery);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                string bff = binaryFolderAC + vKeyDataADD;
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("pathDictionaryFix") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"pathDictionaryFix\" value=\"" + bff + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else

                        if (line.Contains("EmailProvidersConfiguration") & line.Contains("EmailProvidersConfiguration.xml") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"EmailProvidersConfiguration\" value=\"" + bff + @"EmailProvidersConfiguration.xml" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                    {
                        strB.Append(line + "\r\n");
                    }
                }

                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }


            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }

                string file = "";
                StringBuilder strB = new StringBuilder();
                // Security.config: the rebuilt line also carries lockItem.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSecurity)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataADD + vKeyDataSecurity);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataSecurity)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataSecurity);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                string bff = binaryFolderAC + vKeyDataADD;
                strB.Clear();
                foreach (string line in lines)
                {
                    if (line.Contains("RelationshipFeaturesList") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"RelationshipFeaturesList\" value=\"" + bff + @"RelationshipFeaturesList.xml" + "\" lockItem=\"true\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }

            try
            {
                binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolderAC == null)
                {
                    binaryFolderAC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                if (netWRKDOC == null)
                {
                    netWRKDOC = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatos, null);
                }
                // This block normalizes the folders before choosing the file, so a missing value
                // skips it at once.
                if (netWRKDOC[netWRKDOC.Length - 1] != '\\') { netWRKDOC = netWRKDOC + "\\"; }
                if (binaryFolderAC[binaryFolderAC.Length - 1] != '\\') { binaryFolderAC = binaryFolderAC + "\\"; }
                string file = "";
                StringBuilder strB = new StringBuilder();
                // The importer config is looked for under the converter subfolder first.
                if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataConvertidor + vKeyDataAlmacenDigital)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataConvertidor + vKeyDataAlmacenDigital);
                }
                else if (File.Exists(Path.Combine(binaryFolderAC, vKeyDataAlmacenDigital)))
                {
                    file = Path.Combine(binaryFolderAC, vKeyDataAlmacenDigital);
                }
                else
                {
                    file = Path.Combine(binaryFolderAC, @"app.config");
                }
                string fline = "";
                string[] lines = File.ReadAllLines(file);
                strB.Clear();

                foreach (string line in lines)
                {
                    if (line.Contains("rutaCarpetaCargado") & line.Contains(" ") & line.Contains("<add"))
                    {
                        // The load, indexed-documents and index folders all sit under the index
                        // folder beside the data folder.
                        fline = "    <add key=\"rutaCarpetaCargado\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\Doctos_Para_Cargado\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                    if (line.Contains("rutaCarpetaIndexada") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"rutaCarpetaIndexada\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\Doctos_Para_Cargado\docs\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                    if (line.Contains("rutaIndices") & line.Contains(" ") & line.Contains("<add"))
                    {
                        fline = "    <add key=\"rutaIndices\" value=\"" + quitaUltimaCarpeta(netWRKDOC) + @"index\" + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else
                    if (line.Contains("rutaEmpresas") & line.Contains(" ") & line.Contains("<add"))
                    {
                        // rutaEmpresas comes from a data folder value under yet another registry
                        // key. If the value is missing, the original line is kept and the loop
                        // moves to the next line.
                        binaryFolder = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\AdminPAQ\\", vKeyDatos, null);
                        if (binaryFolder == null)
                        {
                            binaryFolder = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\AdminPAQ\\", vKeyDatos, null);
                        }
                        if (binaryFolder == null) { strB.Append(line + "\r\n"); continue; }
                        if (binaryFolder[binaryFolder.Length - 1] != '\\') { binaryFolder = binaryFolder + "\\"; }
                        fline = "    <add key=\"rutaEmpresas\" value=\"" + binaryFolder + "\"/>";
                        strB.Append(fline + "\r\n");
                    }
                    else strB.Append(line + "\r\n");
                }
                File.WriteAllText(file, strB.ToString());
                strB.Clear();
            }
            catch { }

            #region Email
            // Outside any try here; setEmailDefaultConfig catches its own exceptions.
            setEmailDefaultConfig("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario);
            #endregion Email
        }

        /// <summary>
        /// Makes sure the database credentials are known, then runs the database setup through
        /// ScriptApplier. Failures are appended to installConfig_FP.log in the application-server
        /// folder, and any other exception is swallowed.
        /// </summary>
        public void configuraBDADD()
        {
            string vKeyDatosBinario = "DIRECTORIOBASE";
            string binaryFolder = string.Empty;
            try
            {
                binaryFolder = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                if (binaryFolder == null)
                {
                    binaryFolder = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\LORLEREL I Servidor de Aplicaciones\\", vKeyDatosBinario, null);
                }
                string DBServerName, DBUserName, DBPassword;
                // The file is read only when all three globals are empty; a partial set is kept as
                // it is.
                if (Program.Globals.instanciaBDADD.Length == 0 && Program.Globals.usuarioBDADD.Length == 0 && Program.Globals.passBDADD.Length == 0)
                {
                    // The folder name is added by concatenation, so a base folder that ends in a
                    // backslash gives a doubled separator, which Windows accepts.
                    var path = System.IO.Path.Combine(binaryFolder + "\\Servidor de Aplicaciones", "Saci.exe.config");
                    setSQLConfiguration(path);
                }

                DBServerName = Program.Globals.instanciaBDADD;
                DBUserName = Program.Globals.usuarioBDADD;
                DBPassword = Program.Globals.passBDADD;
                // Setup runs only when server, user and password are all non-empty.
                if (DBServerName != "" && DBUserName != "" && DBPassword != "")
                {
                    ScriptApplier.ScriptApplier sAp = new ScriptApplier.ScriptApplier(DBServerName, DBUserName, DBPassword, "master", Path.Combine((binaryFolder + "\\Servidor de Aplicaciones"), "Saci.exe"));
                    try
                    {
                        // A false result is logged with the applier's ErrorDescripcion and a
                        // timestamp; the file is appended to, never truncated.
                        if (!sAp.initInstallDB())
                        {
                            File.AppendAllText(Path.Combine((binaryFolder + "\\Servidor de Aplicaciones"), "installConfig_FP.log"), DateTime.Now.ToString() + ". Ocurrio un error al crear la BD: " + sAp.ErrorDescripcion + System.Environment.NewLine);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception path writes the same line plus the exception message.
                        File.AppendAllText(Path.Combine((binaryFolder + "\\Servidor de Aplicaciones"), "installConfig_FP.log"), DateTime.Now.ToString() + ".Ocurrio un error al crear la BD: " + sAp.ErrorDescripcion + System.Environment.NewLine + ex.Message);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies DBServerName, DBUserName and DBPassword from appSettings into Program.Globals.
        /// The local-name() tests match the elements whatever XML namespace they carry. Each global
        /// is overwritten only when its entry is found, so missing keys leave the earlier value in
        /// place.
        /// </summary>
        private void setSQLConfiguration(string configPath)
        {
            XmlManager fileManager = new XmlManager(configPath);
            var nodo = fileManager.getNone("/*[local-name()='configuration']/*[local-name()='appSettings']/*[local-name()='add'][@key='DBServerName']/@value");
            if (nodo != null)
                Program.Globals.instanciaBDADD = nodo.Value;

            nodo = fileManager.getNone("/*[local-name()='configuration']/*[local-name()='appSettings']/*[local-name()='add'][@key='DBUserName']/@value");
            if (nodo != null)
                Program.Globals.usuarioBDADD = nodo.Value;

            nodo = fileManager.getNone("/*[local-name()='configuration']/*[local-name()='appSettings']/*[local-name()='add'][@key='DBPassword']/@value");
            if (nodo != null)
                Program.Globals.passBDADD = nodo.Value;

        }

        /// <summary>
        /// Sets the smtp attribute of the mail entries named Hotmail, Outlook or Live in the mail
        /// provider file. The Wow6432Node key is derived by inserting that segment after SOFTWARE.
        /// Any exception, such as a missing folder value or a MailConfig element without
        /// servername, ends the method before the save, so the file stays unchanged.
        /// </summary>
        private void setEmailDefaultConfig(string pathBinaryServer, string binaryKey)
        {
            string vKeyDataFiscal = "EmailProvidersConfiguration.xml";
            string binaryFolder, filePath;
            string vKeyDataADD = @"Servidor de Aplicaciones\";
            try
            {
                binaryFolder = (string)Registry.GetValue(pathBinaryServer, binaryKey, null);
                if (binaryFolder == null)
                {
                    binaryFolder = (string)Registry.GetValue(pathBinaryServer.Replace("\\SOFTWARE\\", "\\SOFTWARE\\Wow6432Node\\"), binaryKey, null);
                }
                // Same candidate order as in configura: the application-server subfolder, then the
                // base folder, then app.config.
                if (File.Exists(Path.Combine(binaryFolder, vKeyDataADD + vKeyDataFiscal)))
                {
                    filePath = Path.Combine(binaryFolder, vKeyDataADD + vKeyDataFiscal);
                }
                else if (File.Exists(Path.Combine(binaryFolder, vKeyDataFiscal)))
                {
                    filePath = Path.Combine(binaryFolder, vKeyDataFiscal);
                }
                else
                {
                    filePath = Path.Combine(binaryFolder, @"app.config");
                }
                var doc = XDocument.Load(filePath);
                // The servername comparison is exact and case-sensitive; an element with no
                // servername attribute makes Attribute return null and the filter throws.
                var mailViejos = doc.Descendants("MailConfig").Where(
                    item => item.Attribute("servername").Value == "Hotmail" ||
                    item.Attribute("servername").Value == "Outlook" ||
                    item.Attribute("servername").Value == "Live");
                foreach (var mailItem in mailViejos)
                {
                    // SetAttributeValue adds smtp when it is missing and replaces it otherwise.
                    mailItem.SetAttributeValue("smtp", "smtp.outlook.com");
                }
                // Saving once after the loop writes every changed entry in a single pass.
                doc.Save(filePath);
            }
            catch { }
        }
    }
}
