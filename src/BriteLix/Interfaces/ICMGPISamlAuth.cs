/*
 * Exposes one Login route, open to any HTTP verb, that reads a SamlResponse from the bare body and
 * returns a UserContext as JSON.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPISamlAuth
    {
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Login")]
        UserContext Login(SamlResponse samlResponse);
    }
}
