using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    /// <summary>
    /// Approval workflow contract. Every template variable binds to the method parameter with the
    /// same name, so renaming a parameter or a template segment breaks routing. With Bare body
    /// style, a parameter not named in the template is read from the request body, and only one
    /// such parameter is allowed. Here that is only the plan in ScheduleDeployment, which is also
    /// the only operation accepting any HTTP verb. RequestHistory hands back an
    /// AsyncOperationResult, and ReceiveHistory is the second step, keyed by a requestId path
    /// segment. Path values are URL-decoded before binding, so a distinguished name with reserved
    /// characters must be percent-encoded by the caller.
    /// </summary>
    [ServiceContract]
    public interface ICMGPIApprovalMan
    {
        /// <summary>
        /// Вызывается при подтверждении запроса согласования(осуществляется из под текущего пользователя)
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Approve/{distinguishedName}")]
        void Approve(string distinguishedName);

        /// <summary>
        /// Вызывается при отказе по запросу согласования(осуществляется из под текущего пользователя)
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Reject/{distinguishedName}")]
        void Reject(string distinguishedName);

        /// <summary>
        /// Запускает деплоймент согласованной версии
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Deploy/{distinguishedName}")]
        AsyncOperationResult Deploy(string distinguishedName);

        /// <summary>
        /// Добавляет согласованный профиль в очередь исполнения по расписанию
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ScheduleDeployment/{distinguishedName}")]
        void ScheduleDeployment(string distinguishedName, DeploymentPlan plan);

        /// <summary>
        /// Запрашивает историю согласований
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestHistory/{distinguishedName}")]
        AsyncOperationResult RequestHistory(string distinguishedName);

        /// <summary>
        /// запрашивает историю согласований. Этот метод является вторым этапом для метода RequestHistory. Выполняет ожидание результата в случае если сервер потребуется время на формирование истории согласований
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReceiveHistory/{requestId}")]
        HistoryEntries ReceiveHistory(string requestId);

        /// <summary>
        /// Запускает процесс сравнения версий для выбранного профиля
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Compare/{versionLeft}/{versionRight}")]
        ComparisonResult Compare(string versionLeft, string versionRight);

        /// <summary>
        /// Запрашивает настройки для согласования
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Settings/{distinguishedName}")]
        ComparisonElement[] GetSettings(string distinguishedName);

        /// <summary>
        /// Отменяет запросы согласований от текущего пользователя для выбранного объекта
        /// </summary>       
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CancelApproval/{distinguishedName}")]
        void CancelApproval(string distinguishedName);
    }
}
