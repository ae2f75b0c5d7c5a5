using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DSLCommon.Parameters;

namespace IDeliveryRestService
{
    /// <summary>
    /// REST contract of the Delivery service (hosted by WebServiceHost): JSON bodies in, a stream out
    /// (the PDF, or the JSON result or error the service writes).
    /// </summary>
    [ServiceContract]
    public interface IWebApiConfig
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "BuildPDF/{guidCompany}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream BuildPDF(string guidCompany, InputDeliveryPdf data);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SendEmail/{domain}", RequestFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream SendEmail(string domain, InputMailDocument emailData);
    }
}
