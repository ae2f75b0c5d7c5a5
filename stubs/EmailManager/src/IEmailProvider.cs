// Stand-in for EmailManager's provider contract (maker's library, not served).
using DSLCommon.Parameters;

namespace EmailManager
{
    public interface IEmailProvider
    {
        bool existsDomain();

        bool isValidEmailAdress(string emailAdress);

        bool validDefaultCredentials();

        void sendEmail(bool useDefaultCredentials, InputMailDocument emailData);
    }
}
