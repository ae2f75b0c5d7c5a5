using System.Xml;

namespace ConfiguradorSaci
{
    /// <summary>
    /// Reads nodes of one XML file by XPath.
    /// </summary>
    class XmlManager
    {
        private XmlDocument document = new XmlDocument();

        public XmlManager(string path)
        {
            document.Load(path);
        }

        /// <summary>
        /// The first node the XPath selects, or null when there is none.
        /// </summary>
        public XmlNode getNone(string xpath)
        {
            return document.SelectSingleNode(xpath);
        }
    }
}
