/*
 * Lazily loads an embedded CSV inventory of fix scripts into a shared DictionaryMap, one
 * "order,script,instance" entry per line. For a given instance key it returns the script names
 * sorted by order. The single object is created on first access to Instance, and getInstanceScript
 * calls configDictionary, which loads only while the map is empty. When the inventory resource is
 * absent or loading fails, nothing is thrown: the error is logged and the caller gets an empty or
 * partial list.
 */
using ScriptApplier.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ScriptApplier.MapConfig
{
    public class DictionaryMapFixScripts
    {
        private static object syncRoot = new object();
        private static volatile DictionaryMapFixScripts instance;
        private DictionaryMap _dictionaryMap;

        public static DictionaryMapFixScripts Instance
        {
            get
            {
                //DoubleCheckedLocking
                if (instance == null)
                    lock (syncRoot)
                        if (instance == null)
                            instance = new DictionaryMapFixScripts();
                return instance;
            }
        }

        private DictionaryMapFixScripts()
        {
            _dictionaryMap = new DictionaryMap();
        }

        public void configDictionary()
        {
            if (!_dictionaryMap.Any())
                loadDictionary();
        }

        public List<String> getInstanceScript(string instance)
        {
            configDictionary();
            return getScripts(instance);
        }

        private void loadDictionary()
        {
            string filename = ParameterStatic.fileScript.inventoryFile;
            try
            {
                // The existence check matches any resource by prefix and suffix, while the stream
                // below is opened by the exact name "assembly.folder.file".
                if (!existInventoryFile(filename))
                    return;
                Assembly _assembly = Assembly.GetExecutingAssembly();
                string pathFolder = string.Format("{0}.{1}", _assembly.GetName().Name, ParameterStatic.folderTemplates.mainFolderFix);
                string pathFile = string.Format("{0}.{1}", pathFolder, filename);
                using (Stream stream = _assembly.GetManifestResourceStream(pathFile))

                using (StreamReader strm = new StreamReader(stream))
                {
                    String line = String.Empty;
                    line = strm.ReadLine();
                    // The first line is read before the loop. Reading stops at the first empty
                    // line or at end of stream, so a blank line ends the inventory.
                    do
                    {
                        String[] elements = line.Split(',');

                        _dictionaryMap.Add(new DictionaryElement()
                        {
                            Order = Int32.Parse(elements[0]),
                            SpName = elements[1],
                            Instance = elements[2]
                        });

                        line = strm.ReadLine();

                    } while (!String.IsNullOrEmpty(line));
                }
            }
            catch (Exception e)
            {
                // Entries added before the failing line stay in the map. Because the map is then
                // non-empty, configDictionary will not load again.
                ScriptApplierLog<DictionaryMapFixScripts>.loggerCritital(MethodBase.GetCurrentMethod().Name, e.Message, this);
            }
        }

        private List<String> getScripts(string folder)
        {
            // Matching is ordinal and case-sensitive. For lines "2,b,X" and "1,a,X", a request for
            // "X" returns a then b; OrderBy keeps file order for equal Order values.
            return _dictionaryMap.Where(c => c.Instance.Equals(folder, StringComparison.Ordinal)).OrderBy(c => c.Order).Select(c => c.SpName).ToList();
        }

        private bool existInventoryFile(string filename)
        {
            Assembly _assembly = Assembly.GetExecutingAssembly();
            string pathFolder = string.Format("{0}.{1}", _assembly.GetName().Name, ParameterStatic.folderTemplates.mainFolderFix);
            return _assembly.GetManifestResourceNames().Where(x => x.StartsWith(pathFolder) && x.EndsWith(filename)).Count() > 0;
        }
    }
}
