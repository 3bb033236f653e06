/*
 * One parameterless GET Login route that returns a UserContext and reads nothing from the path or
 * body.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPIWinAuth
    {
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Login")]
        UserContext Login();
    }
}
