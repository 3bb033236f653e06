/*
 * Accepts a license upload over a web endpoint and returns its LicenseData.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPILicensingMan
    {
        /// <summary>
        /// A Stream parameter receives the raw request body unparsed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "License")]
        LicenseData ProceedLicense(Stream licenseStream);
    }
}
