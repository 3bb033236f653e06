/*
 * Declares the user endpoints: credential login and logoff, a user context for the caller or for a
 * named login, granting and revoking roles, and user photos. RequestAllUserContexts returns an
 * AsyncOperationResult, while AllUserContexts/{requestId} returns UserContexts.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPIUserMan
    {
        /// <summary>
        /// The whole bare JSON body is deserialized as UserCredentials, whatever the HTTP verb.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Login")]
        UserContext Login(UserCredentials credentials);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Logoff")]
        void Logoff();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Context")]
        UserContext GetContext();

        /// <summary>
        /// Context/{login} and Context/{login}/{provider} differ by segment count. A login alone
        /// reaches this method, and a login followed by a provider reaches
        /// GetContextForUserWithProvider.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Context/{login}")]
        UserContext GetContextForUser(String login);


        /// <summary>
        /// provider arrives as an unparsed string from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Context/{login}/{provider}")]
        UserContext GetContextForUserWithProvider(String login, String provider);

        /// <summary>
        /// Any verb on the bare Roles route deserializes the body as one UserRole.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Roles")]
        void GrantRole(UserRole role);
        
        /// <summary>
        /// Both values come from the path; for example, Roles/{login}/Editor binds role = "Editor",
        /// which matches a SystemRoles constant.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Roles/{login}/{role}")]
        void RevokeRole(String login, String role);

        /// <summary>
        /// The photo is returned as a raw Stream, written to the response with no JSON
        /// serialization.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "Photos/{login}")]
        Stream GetUserPhoto(String login);        

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestAllUserContexts")]
        AsyncOperationResult RequestAllUserContexts();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AllUserContexts/{requestId}")]
        UserContexts GetAllUserContexts(String requestId);
    }
}
