/*
 * Loads the main script inventory, an embedded CSV of "order,script,instance" lines, into one
 * shared DictionaryMap. For each instance key it answers with the ordered script names to run.
 * Access goes through the lazily created Instance, and configDictionary loads only while the map
 * is empty; getInstanceScript calls it first. Unlike the fix inventory, a load failure replaces
 * the map with an empty one and rethrows, so callers see the error and a later call retries from
 * scratch.
 */
using ScriptApplier.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ScriptApplier.MapConfig
{
    public class DictionaryMapScripts
    {
        private static object syncRoot = new object();
        private static volatile DictionaryMapScripts instance;
        private DictionaryMap _dictionaryMap;

        public static DictionaryMapScripts Instance
        {
            get
            {
                //DoubleCheckedLocking
                if (instance == null)
                    lock (syncRoot)
                        if (instance == null)
                            instance = new DictionaryMapScripts();
                return instance;
            }
        }

        private DictionaryMapScripts()
        {
            _dictionaryMap =  new DictionaryMap();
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
            try
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                string _filename = ParameterStatic.fileScript.inventoryFile;
                string pathFileName = string.Format("{0}.{1}.{2}", _assembly.GetName().Name, ParameterStatic.folderTemplates.mainFolder, _filename);
                // A missing resource yields a null stream, the StreamReader constructor throws,
                // and the map is reset before the logged error is rethrown.
                using (Stream stream = _assembly.GetManifestResourceStream(pathFileName))

                using (StreamReader strm = new StreamReader(stream))
                {
                    String line = String.Empty;
                    line = strm.ReadLine();
                    do
                    {
                        String[] elements =  line.Split(',');

                        // Each line needs at least three comma-separated fields with an integer
                        // first. A shorter line or a non-numeric order throws and ends in the
                        // catch below.
                        _dictionaryMap.Add(new DictionaryElement() { 
                            Order = Int32.Parse(elements[0]),
                            SpName = elements[1],
                            Instance = elements[2]
                        });

                        line = strm.ReadLine();

                    } while (! String.IsNullOrEmpty(line)); 
                }
            }
            catch (Exception e)
            {
                ScriptApplierLog<DictionaryMapScripts>.loggerCritital(MethodBase.GetCurrentMethod().Name, e.Message, this);
                _dictionaryMap = new DictionaryMap();
                throw;
            }
        }

        private List<String> getScripts(string instance)
        {
            // The database-creation script is excluded because ScriptApplier.createDababase runs
            // it separately against master before any other script.
            return _dictionaryMap.Where(c => c.Instance.Equals(instance, StringComparison.Ordinal) 
                && c.SpName != ParameterStatic.fileScript.createDatabase).OrderBy(c => c.Order).Select(c => c.SpName).ToList();
        }
    }
}
