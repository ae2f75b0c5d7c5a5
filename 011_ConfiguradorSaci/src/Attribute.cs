namespace ConfiguradorSaci
{
    /// <summary>
    /// Name and value of an XML attribute that saciConfig adds to a configuration node.
    /// </summary>
    class Attribute
    {
        public string name;
        public string value;

        public Attribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
