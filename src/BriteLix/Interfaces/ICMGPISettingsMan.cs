/*
 * Declares the settings endpoints: SMTP settings and a test email, a setup-completed flag, single
 * and batched settings, and log download.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPISettingsMan
    {
        /// <summary>
        /// The route is spelled SMTPSettgins, and clients must send exactly that string. The method
        /// reads an SMTPSettings body and returns an SMTPSettings object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SMTPSettgins")]
        SMTPSettings SMTPSettings(SMTPSettings settings);

        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "TestEmail")]
        void SendTestEmail(SMTPSettings settings);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "WasInitialSetupCompleted")]
        Boolean WasInitialSetupCompleted();

        /// <summary>
        /// settingId comes from the path, so settingValue is read from the bare body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Settings/{settingId}")]
        String ProcessSetting(string settingId, string settingValue);

        /// <summary>
        /// This route has no ResponseFormat, which costs nothing because it returns void.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, UriTemplate = "Settings")]
        void SetSettings(Setting[] settings);

        /// <summary>
        /// All requested names travel in one path segment, so they must be URL-encoded and cannot
        /// contain an unencoded '/'.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SettingsCollection/{settingsNames}")]
        Setting[] GetSettings(String settingsNames);

        /// <summary>
        /// Returning a Stream makes WCF write the stream's bytes to the response as they are, with
        /// no JSON serialization.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "Logs")]
        Stream GetLogs();
    }
}
