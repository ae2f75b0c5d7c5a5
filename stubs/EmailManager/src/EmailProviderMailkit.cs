// Stand-in for EmailManager's MailKit provider (maker's library, not served). The domain is looked
// up by servername among the <MailConfig servername smtp port user password/> elements of the file
// named by appSettings["EmailProvidersConfiguration"] (relative paths start at the host's folder);
// user/password are the domain's default credentials. Sending is handed on to MailKit.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DSLCommon.Parameters;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace EmailManager
{
    public class EmailProviderMailkit : IEmailProvider
    {
        private readonly XElement _mailConfig;

        public EmailProviderMailkit(string domain)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["EmailProvidersConfiguration"]);
            _mailConfig = XDocument.Load(path).Descendants("MailConfig")
                .FirstOrDefault(item => string.Equals((string)item.Attribute("servername"), domain, StringComparison.OrdinalIgnoreCase));
        }

        public bool existsDomain()
        {
            return _mailConfig != null;
        }

        /// <summary>True when the text is exactly one mailbox address.</summary>
        public bool isValidEmailAdress(string emailAdress)
        {
            MailboxAddress mailbox;
            return !string.IsNullOrEmpty(emailAdress) && MailboxAddress.TryParse(emailAdress, out mailbox) && mailbox.Address.Contains("@");
        }

        public bool validDefaultCredentials()
        {
            return isValidEmailAdress((string)_mailConfig.Attribute("user")) && !string.IsNullOrEmpty((string)_mailConfig.Attribute("password"));
        }

        public void sendEmail(bool useDefaultCredentials, InputMailDocument emailData)
        {
            string userName = useDefaultCredentials ? (string)_mailConfig.Attribute("user") : emailData.emailConfiguration.userName;
            string password = useDefaultCredentials ? (string)_mailConfig.Attribute("password") : emailData.emailConfiguration.password;

            var message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse(string.IsNullOrEmpty(emailData.from) ? userName : emailData.from));
            message.To.AddRange(InternetAddressList.Parse(emailData.to));
            message.Subject = emailData.subject ?? string.Empty;
            message.Body = new TextPart("html") { Text = emailData.body ?? string.Empty };

            using (var client = new SmtpClient())
            {
                client.Connect((string)_mailConfig.Attribute("smtp"), (int)_mailConfig.Attribute("port"), SecureSocketOptions.Auto);
                client.Authenticate(userName, password);
                client.Send(message);
                client.Disconnect(true);
            }
        }
    }
}
