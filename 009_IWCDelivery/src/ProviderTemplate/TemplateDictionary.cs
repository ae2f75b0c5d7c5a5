/*
 * A process-wide, thread-safe map from lowercased document-type names to report template file
 * names. Keys are lowercased on every set, get and remove, so lookups ignore case. A get for an
 * unknown key stores that key with a null value and returns null.
 */
using System;
using System.Collections.Concurrent;

namespace IWCDelivery.ProviderTemplate
{
    public class TemplateDictionary
    {
        private static volatile ConcurrentDictionary<string, string> listTemplate = new ConcurrentDictionary<string, string>(); //dictionary (key,content)
        
        public static void setTemplate(string key, string template)
        {
            var keyName = key.ToLower();
            // An existing key is replaced with the new template, so the last setTemplate call for
            // a key wins.
            listTemplate.AddOrUpdate(keyName, template, (k,v)=> { 
                return v = template; 
            });
        }

        public static string getTemplate(string key)
        {
            var keyName = key.ToLower();
            string value = default(string);
            // GetOrAdd with a null value adds any missing key as null. A later setTemplate for
            // that key overwrites the null.
            return listTemplate.GetOrAdd(keyName, value);
        }

        public static bool removeTemplate(string key)
        {
            var keyName = key.ToLower();
            string value = null;
            return listTemplate.TryRemove(keyName, out value); //output = object to remove
        }

    }
}
