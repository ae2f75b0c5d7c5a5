/*
 * Holds one line of a script inventory: the script name (SpName), the key it is grouped under
 * (Instance), and its position in run order (Order). A new element starts with empty strings and
 * order 0.
 */
using ScriptApplier.MapConfig.Interface;
using System;

namespace ScriptApplier.MapConfig
{
    public class DictionaryElement : IDictionaryElement
    {
        private String _instance;
        private String _spName;
        private Int32 _order;

        public DictionaryElement()
        {
            _instance = String.Empty;
            _spName = String.Empty;
            _order = 0;
        }

        public String Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public String SpName
        {
            get { return _spName; }
            set { _spName = value; }
        }

        public Int32 Order
        {
            get { return _order; }
            set { _order = value; }
        }
    }
}
