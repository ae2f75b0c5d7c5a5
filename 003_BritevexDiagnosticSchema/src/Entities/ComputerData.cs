/*
 * Holds one computer's host name, IP address, internet access, Windows version, antivirus,
 * firewall and SQL Server version, all as strings; UserInfo carries one of these as ComputerInfo.
 */
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  public class ComputerData
  {

    [DataMember]
    public string HostName { get; set; }
    [DataMember]
    public string IP { get; set; }

    [DataMember]
    public string InternetAccess { get; set; }

    [DataMember]
    public string WindowsVersion { get; set; }

    [DataMember]
    public string AntivirusProduct { get; set; }

    [DataMember]
    public string Firewall { get; set; }

    [DataMember]
    public string SQLServerVersion { get; set; }

  }
}
