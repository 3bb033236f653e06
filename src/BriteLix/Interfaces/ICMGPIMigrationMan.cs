/*
 * Maps Group Policy setting descriptions to Intune setting descriptions and runs batches of
 * setting migrations over JSON web endpoints.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPIMigrationMan
    {
        /// <summary>
        /// Any HTTP verb works. The GPOSettingDescription comes unwrapped in the body, and one
        /// IntuneSettingDescription comes back per call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "IntuneSetting")]
        IntuneSettingDescription GetIntuneSetting(GPOSettingDescription gpoSetting);

        /// <summary>
        /// Метод выполняет перенос настроек.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Migration")]
        OperationResult[] PerformMigration(MigrationData[] data);
    }
}
