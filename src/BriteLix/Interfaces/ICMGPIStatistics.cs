/*
 * Read-only GET routes for overall statistics, per-request counters and notifications.
 * GetRequestStatistic takes requestId from the path and returns a DataCounter, while the other two
 * take no input.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    [ServiceContract]
    public interface ICMGPIStatistics
    {
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Statistics")]        
        Statistic GetStatistics();
        
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestStatistics/{requestId}")]        
        DataCounter GetRequestStatistic(String requestId);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Notifications")]        
        Notification[] GetNotifications();
    }
}
