namespace ConfiguradorSaci.Tests
{
    /// <summary>
    /// Components' configuration files as an application server holds them before configuring.
    /// </summary>
    static class Configs
    {
        /// <summary>
        /// server only fills DBServerName; the connection string keeps OLD until the tool rewrites
        /// it.
        /// </summary>
        public static string SaciExe(string server) => @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <appSettings>
    <add key=""ServiceLoader"" value=""C:\old\ServiceLoader.xml""/>
    <add key=""DBServerName"" value=""" + server + @"""/>
    <add key=""DBUserName"" value=""sa""/>
    <add key=""DBPassword"" value=""secreto""/>
    <add key=""SaciSchemaVersion"" value=""1.0.0.0""/>
  </appSettings>
  <connectionStrings>
    <add name=""DB_Directory"" connectionString=""Data Source=OLD;Initial Catalog=DB_Directory;Integrated Security=true;"" providerName=""System.Data.SqlClient""/>
  </connectionStrings>
  <system.serviceModel>
    <bindings>
      <basicHttpBinding>
        <binding name=""BasicHttpBinding_IDelivery""/>
      </basicHttpBinding>
    </bindings>
    <client/>
  </system.serviceModel>
</configuration>";

        /// <summary>
        /// [port] is literal text in this file, not a format placeholder.
        /// </summary>
        public const string Saci = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <appSettings>
    <add key=""SaciEndPoint"" value=""http://10.0.0.5:9080/saci""/>
    <add key=""temporally"" value=""C:\old\HttpDefault\temporally""/>
    <add key=""temporallyUri"" value=""http://10.0.0.5:[port]/temporally/""/>
    <add key=""ProxyPassword"" value=""proxy""/>
  </appSettings>
</configuration>";

        public const string DigitalStorage = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <appSettings>
    <add key=""pathLocalDS"" value=""C:\old\Extras\dsl\""/>
  </appSettings>
</configuration>";

        /// <summary>
        /// A mail provider list with two entries, smtp.live.com and smtp.gmail.com.
        /// </summary>
        public const string EmailProviders = @"<?xml version=""1.0"" encoding=""utf-8""?>
<MailProviders>
  <MailConfig servername=""Hotmail"" smtp=""smtp.live.com""/>
  <MailConfig servername=""Gmail"" smtp=""smtp.gmail.com""/>
</MailProviders>";
    }
}
