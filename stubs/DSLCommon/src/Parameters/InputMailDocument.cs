// Stand-in for DSLCommon.Parameters.InputMailDocument (maker's library, not served): the JSON body of SendEmail.
namespace DSLCommon.Parameters
{
    public class InputMailDocument
    {
        public string from { get; set; }
        public string to { get; set; }
        public string subject { get; set; }
        public string body { get; set; }
        public EmailConfiguration emailConfiguration { get; set; }
    }

    /// <summary>Credentials of the sender; both empty means the domain's default credentials.</summary>
    public class EmailConfiguration
    {
        public string userName { get; set; }
        public string password { get; set; }
    }
}
