/*
 * Runs a search in two calls. StartSearch reads a SearchFilter from the JSON body and returns an
 * AsyncOperationResult, and OperateSearch takes searchRequestId from the path and returns
 * SearchResults.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPISearchMan
    {
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Search")]
        AsyncOperationResult StartSearch(SearchFilter filter);

        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Search/{searchRequestId}")]
        SearchResults OperateSearch(String searchRequestId);
    }
}
