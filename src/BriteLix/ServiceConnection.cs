/*
 * Wraps HTTP calls to the CMGPI service. Each Query overload funnels into QueryStream, which
 * builds the URL through UriBuilder, attaches authentication, writes the body as JSON or multipart
 * data, and returns the raw response stream. Authentication state is a single cookie shared by all
 * calls: any response carrying Set-Cookie replaces it, and every later non-WinAuth request sends
 * it back. The Connect methods log in through a Login action whose response sets that cookie for
 * the queries that follow.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Runtime.Serialization.Json;
using BriteLix.Interfaces;
using BriteLix.Tools;
using System.Net.Http;
using BriteLix.Http;

namespace BriteLix
{
    public class ServiceConnection {
        public const string GET = Methods.Get;
        public const string POST = Methods.Post;
        public const string DELETE = Methods.Delete;

        private readonly UriBuilder _uriBuilder;
        /// <summary>
        /// Holds the latest Set-Cookie value; it is null until a response supplies one, and while
        /// it is null or blank no Cookie header is sent.
        /// </summary>
        private string              _authCookie = null;

        #region Copnstructor

        public ServiceConnection(bool useBackend, string server, int port) {
            _uriBuilder = new UriBuilder(useBackend, server, port);
        }

        #endregion

        #region Querying

        public void Query(CMGPIInterfaces i, string action, string method = GET, params object[] body) {
            // The response stream is opened and disposed at once, so the call matters only for its
            // side effects, such as the cookie update or a thrown error.
            using (QueryStream(i, action, method, body)) { }
        }

        public TResponse Query<TResponse>(CMGPIInterfaces i, string action, string method = GET, params object[] body)
             where TResponse : class {
            using (Stream responseStream = QueryStream(i, action, method, body)) {
                try {
                    // Any exception while reading or casting the JSON falls through to the return
                    // below, which gives null for the class type.
                    return new DataContractJsonSerializer(typeof(TResponse)).ReadObject(responseStream) as TResponse;
                } catch (Exception) {}
            }

            return default(TResponse);
        }

        public Stream QueryStream(CMGPIInterfaces i, string action, string method, params object[] arguments) {
            WebRequest request = HttpWebRequest.Create(_uriBuilder.BuildUri(i, action));

            // WinAuth requests authenticate with the process's Windows identity and do not send
            // the stored cookie.
            if (i == CMGPIInterfaces.WinAuth) {
                request.UseDefaultCredentials = true;
            } else {
                if (!string.IsNullOrWhiteSpace(_authCookie)) {
                    request.Headers.Add(string.Format("{0}: {1}", Headers.Cookie, _authCookie));
                }
            }

            request.Method = method;

            // A body is written only for non-GET methods with at least one argument. A lone Stream
            // sent with POST is uploaded as multipart form data; otherwise every argument is
            // serialized as JSON one after another into the same body, so two arguments yield two
            // concatenated JSON objects.
            if (GET != method && 0 < arguments.Length) {
                if (POST == method && 1 == arguments.Length && arguments[0] is Stream) {
                    PostStream(request, arguments[0] as Stream);
                } else {
                    request.ContentType = ContentTypes.JsonUtf8;

                    using (Stream requestStream = request.GetRequestStream()) { 
                        foreach (var argument in arguments) {
                            new DataContractJsonSerializer(argument.GetType()).WriteObject(requestStream, argument);
                        }
                    }
                }
            }

            WebResponse response = null;

            try {
                response = request.GetResponse();
            } catch (WebException we) {
                // HandleException throws its own exception when the error body carries a detail
                // message; only if it returns does the throw below rethrow the original
                // WebException.
                HandleException(we);
                throw;
            }

            // The cookie is replaced on any response that carries Set-Cookie, not only on login
            // responses.
            if (response.Headers.AllKeys.Contains(Headers.SetCookie)) {
                _authCookie = response.Headers[Headers.SetCookie];
            }

            return response.GetResponseStream();
        }

        public static string MakeAction(string format, params object[] args) {
            // Each argument is escaped twice, so a space becomes %20 and then %2520, and a slash
            // becomes %2F and then %252F; the results fill the format placeholders in order.
            string[] escaped = args.Select(a => Uri.EscapeDataString(Uri.EscapeDataString(a.ToString()))).ToArray();
            return string.Format(format, escaped);
        }

        #endregion

        #region Connection Types

        public void ConnectWithWindowsAuthentication() {
            Query(CMGPIInterfaces.WinAuth, "Login", GET);
        }

        public void ConnectWithCredential(NetworkCredential credential) {
            // The login is built as Domain\UserName: domain CORP and user admin give CORP\admin,
            // and an empty domain leaves a leading backslash.
            var loginPas = new UserCredentials() {
                Login = string.Format("{0}\\{1}", credential.Domain, credential.UserName),
                Password = credential.Password
            };

            Query(CMGPIInterfaces.FormsAuth, "Login", POST, loginPas);
        }

        public void ConnectWithAzureAD() {
            GetSSOSettings(out string frontEndBaseUri, out string appID, out string tenantID);

            // The ID token obtained interactively or silently by AzureADLogin is posted as idToken
            // to the SamlAuth Login action.
            string SAMLtoken = AzureADLogin.GetAzureADToken(tenantID, appID);

            Query(CMGPIInterfaces.SamlAuth, "Login", POST,
                new SamlResponse() { idToken = SAMLtoken }
            );
        }
        
        #endregion

        #region Helpers

        private void PostStream(WebRequest request, Stream stream) {
            using (var content = new MultipartFormDataContent()) {
                content.Add(new StreamContent(stream), "file");
                // The content type, which carries the multipart boundary, and the length are
                // copied onto the WebRequest before GetRequestStream is called, because request
                // headers cannot change once the request stream is open.
                request.ContentType = content.Headers.ContentType.ToString();
                request.ContentLength = content.Headers.ContentLength.Value;

                using (var httpStream = request.GetRequestStream()) {
                    // Wait blocks until the whole multipart body has been written, and only then
                    // is the request stream closed.
                    content.CopyToAsync(httpStream).Wait();
                }
            }
        }

        private void HandleException(WebException we) {
            string message = string.Empty;

            if (null != we.Response) {
                using (Stream responseStream = we.Response.GetResponseStream()) {
                    try {
                        // Tries to read the error body as IssueDescription JSON; any read or parse
                        // failure leaves the message empty.
                        var description = new DataContractJsonSerializer(typeof(IssueDescription)).ReadObject(responseStream) as IssueDescription;
                        
                        if (null != description) {
                            message = description.detail;
                        }
                    } catch (Exception) {
                    }
                }
            }

            // With no usable detail the method returns without throwing, and the caller rethrows
            // the WebException.
            if (!string.IsNullOrWhiteSpace(message)) {
                throw new Exception(message, we);
            }
        }

        private void GetSSOSettings(out string frontEndBaseURI, out string appID, out string tenantID) {
            var settings = Query<Setting[]>(CMGPIInterfaces.SettingsMan, "SettingsCollection/FrontendBaseURI,SSOApplicationID,SSOTenantId", GET);
            // Setting Ids are compared case-insensitively, and Single throws unless exactly one
            // setting matches FrontendBaseURI.
            frontEndBaseURI = settings.Where(s => 0 == string.Compare(s.Id, "FrontendBaseURI", true)).Single().Value;

            AppRegistrationMaterial registration =
                Query<AppRegistrationMaterial>(CMGPIInterfaces.DomainsMan, "SAMLRegistration", GET);
            appID = registration.AppId;
            tenantID = registration.TenantId;
        }

        #endregion
    }
}
