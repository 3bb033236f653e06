/*
 * Exposes operation-status and workflow-history queries as JSON web endpoints, split into starting
 * a request and addressing it afterwards. RequestOperationsStatuses and RequestWorkflowHistory
 * take an OperationStatusFilter body and return an AsyncOperationResult rather than the statuses
 * themselves. GetRequestedStatuses and CancelRequest then name a request by its requestId path
 * segment.
 */
using System.ServiceModel;
using System.ServiceModel.Web;


namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPIAuditMan
    {
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperationsStatusesRequests")]
        AsyncOperationResult RequestOperationsStatuses(OperationStatusFilter filter);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperationsStatusesRequests/{requestId}")]
        OperationStatuses GetRequestedStatuses(string requestId);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "OperationsStatusesRequestsCancel/{requestId}")]
        void CancelRequest(string requestId);
       
        /// <summary>
        /// The distinguishedName comes from the path and the filter from the body. Bare body style
        /// allows only one body parameter, so the filter must stay the only argument that is not in
        /// the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "WorkflowHistory/{distinguishedName}")]
        AsyncOperationResult RequestWorkflowHistory(string distinguishedName, OperationStatusFilter filter);
    }
}
