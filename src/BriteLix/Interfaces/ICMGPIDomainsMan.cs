/*
 * Declares the JSON web endpoints for server domain setup, tenant app registrations, and lookups
 * of tags, groups, assignment filters, domain controllers and WMI filters. Each path variable
 * binds by name to a string parameter, and the one remaining parameter, where there is one, is
 * read as the whole unwrapped request body. Operations whose Method is "*" answer to any HTTP verb
 * on their route, while the GET ones answer only to GET. Routes that share a prefix, such as
 * Domains and Domains/{domainFQDN} or the three Tenants routes, are told apart by their number of
 * segments.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPIDomainsMan
    {

        /// <summary>
        /// Добавляет домен сервера и инициализирует полный цикл его обработки
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Domains")]
        DomainDescription[] OperateDomain(DomainFQDN domain);

        /// <summary>
        /// Метод для удаления домена из списка доменов сервера
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Domains/{domainFQDN}")]
        void DeleteDomain(string domainFQDN);

        /// <summary>
        /// Создает приложение, которое используется для синхронизации c Azure AD
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SAMLRegistration")]
        AppRegistrationMaterial SAMLRegistration(AppRegistrationMaterial material);

        /// <summary>
        /// Read-only list on the bare Tenants route; the one- and two-segment Tenants routes below
        /// carry a TenantId in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Tenants")]
        string[] Tenants();
        /// <summary>
        /// Takes an AppRegistrationMaterial as the body and returns an AppRegistrationMaterial for
        /// the tenant named in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Tenants/{TenantId}")]
        AppRegistrationMaterial AppRegistration(string TenantId, AppRegistrationMaterial material);
        /// <summary>
        /// The template variable is spelled TenantId while the parameter is tenantId; it still
        /// binds, because WCF matches template variable names without regard to case.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Tenants/{TenantId}/Test")]
        void TestAppRegistration(string tenantId, AppRegistrationMaterial material);

        /// <summary>
        /// Takes no arguments and answers only GET, returning an IntuneTag array.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AvailableTags")]
        IntuneTag[] AvailableTags();

        /// <summary>
        /// Looks up by the name path segment and may return several groups, while
        /// GetAzureADGroupsByID below returns a single group for one id. The two routes use
        /// different literal prefixes, so they never collide.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AvailableGroups/{name}")]
        AzureADGroup[] GetAzureADGroups(string name);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AvailableGroupsByID/{id}")]
        AzureADGroup GetAzureADGroupsByID(string id);

        /// <summary>
        /// Keyed by a profile distinguishedName, unlike GetAssignmentFilterByID below, which is
        /// keyed by a filter id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ApplicableAssignmentFilters/{distinguishedName}")]
        AssignmentFilter[] GetApplicableAssignmentFilters(string distinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AssignmentFilterByID/{id}")]
        AssignmentFilter GetAssignmentFilterByID(string id);


        /// <summary>
        /// Запрашивает состав контроллеров домена
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AvailableDCs/{domainFQDN}")]
        DCDescription[] GetAvailableDCs(string domainFQDN);

        /// <summary>
        /// Выбирает контроллер домена для обработки
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "DomainsDCs/{domainFQDN}")]
        string OperateDomainDC(string domainFQDN, string dc);

        /// <summary>
        /// Запрашивает состав WMI фильтров
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AvailableWMIFilters/{domainFQDN}")]  
        WMIFilter[] GetAvailableWMIFilters(string domainFQDN);

        /// <summary>
        /// The action path segment picks the operation, and data is the whole request body, passed
        /// in as one string. The string result goes back as JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "InvokeDeviceManagement/{action}")]
        string InvokeDeviceManagement(string action, string data);
    }
}
