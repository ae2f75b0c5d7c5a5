// Stand-in for DSLCommon's ConfigUtil (maker's library, not served): reads a key of a named
// section of the host's .config file (a NameValueSectionHandler section such as <Saci>).
using System.Collections.Specialized;
using System.Configuration;

namespace DSLCommon
{
    public class ConfigUtil
    {
        private static readonly ConfigUtil instance = new ConfigUtil();

        private ConfigUtil()
        {
        }

        public static ConfigUtil Instance
        {
            get { return instance; }
        }

        /// <summary>Value of key in section, or string.Empty when the section or the key is missing.</summary>
        public string getAppSettingValue(string section, string key)
        {
            NameValueCollection values = ConfigurationManager.GetSection(section) as NameValueCollection;
            return (values == null || values[key] == null) ? string.Empty : values[key];
        }
    }
}
