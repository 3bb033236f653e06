/*
 * Declares the JSON web endpoints for editing profile objects addressed by distinguishedName:
 * creating and deleting them, the check-out, editing and check-in cycle, container links and
 * inheritance blocking, and per-object properties such as comments, tags, assignments and the WMI
 * filter link. Several operations return an AsyncOperationResult rather than the affected object.
 * The three CheckOut routes differ only by an optional trailing literal segment, Rollback or
 * SkipConsistencyCheck. CheckIn takes the major and minor version as separate string path
 * segments. Operations marked "*" accept any HTTP verb, taking the object from the path and the
 * one remaining argument from the unwrapped body.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{

    [ServiceContract]
    public interface ICMGPIEditorialMan
    {

        #region PROFILE MANAGEMENT

        /// <summary>        
        /// Создает запрос для создания нового профиля (создается также и задача для выполнения данной операции)
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "NewGPO")]
        AsyncOperationResult CreateGPO(NewGPODescription description);

       

        /// <summary>
        /// Запрашивает удаление объекта.
        /// </summary>    
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "DeleteGPO/{distinguishedName}")]
        AsyncOperationResult DeleteGPO(string distinguishedName);

        /// <summary>
        /// Выполняет чек-аут объекта
        /// </summary>    
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CheckOut/{distinguishedName}")]
        AsyncOperationResult CheckOut(string distinguishedName);

        /// <summary>
        /// Выполняет чек-аут объекта и откатывает состав объекта к последней закомиченной версии (с удалением статуса проверенного)
        /// </summary>    
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CheckOut/{distinguishedName}/Rollback")]
        AsyncOperationResult RollbackToLatest(string distinguishedName);

        /// <summary>
        /// Выполняет чек-аут объекта без выполнения проверки консистентности настроек при чек-инах
        /// </summary>    
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CheckOut/{distinguishedName}/SkipConsistencyCheck")]
        AsyncOperationResult CheckOutWithoutConsistencyCheck(string distinguishedName);


        /// <summary>
        /// Запрашивает перечень изменений, которые появились в объекте после чек-аута
        /// </summary>  
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "StartEditing/{distinguishedName}")]
        string StartEditing(string distinguishedName);

        /// <summary>
        /// Запрашивает остановку редактирования объекта (чек-инт)
        /// </summary>  
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "StopEditing/{distinguishedName}")]
        void StopEditing(string distinguishedName);

        /// <summary>
        /// (Только для контейнеров) обработка контейнерных линков
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ContainerLinks/{distinguishedName}")]
        ContainerLinkDescription[] ProcessContainerLinks(string distinguishedName, ContainerLinkDescription[] descriptions);

        /// <summary>
        /// (Только для контейнеров) обработка блокировки наследования GPO
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ContainerBlockGPOInheritance/{distinguishedName}")]
        bool ProcessContainerBlockGPOInheritance(string distinguishedName, bool blockGPOInheritance);

        /// <summary>
        /// Отменяет чек-аут объекта
        /// </summary>    
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CancelCheckOut/{distinguishedName}")]
        AsyncOperationResult CancelCheckOut(string distinguishedName);

        /// <summary>
        /// Выполняет чек-ин объекта
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "CheckIn/{distinguishedName}/{versionMajor}/{versionMinor}")]
        AsyncOperationResult CheckIn(string distinguishedName, string versionMajor, string versionMinor);

        #endregion

        /// <summary>
        /// Sends the comment as the raw body string and returns a string. ExtEditorComment below
        /// does the same with a structured ExtEditorComment object in both directions.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "EditorComment/{distinguishedName}")]
        string EditorComment(string distinguishedName, string comment);

        /// <summary>
        /// Both the body and the result are ExtEditorComment instances, keyed by the object's
        /// distinguishedName in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ExtEditorComment/{distinguishedName}")]
        ExtEditorComment ExtEditorComment(string distinguishedName, ExtEditorComment comment);

        /// <summary>
        /// Answers only GET and takes both the object's distinguishedName and the target versionID
        /// from the path, so no body is read. The result is an AsyncOperationResult, like the
        /// CheckOut family.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestRollback/{distinguishedName}/{versionID}")]
        AsyncOperationResult RequestRollback(string distinguishedName, string versionID);

        /// <summary>
        /// The new description travels as the unwrapped body string, and a string comes back.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Description/{distinguishedName}")]
        string Description(string distinguishedName, string description);

        /// <summary>
        /// The tag ids form the body array, and the result is again a string array.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ProfileTags/{distinguishedName}")]
        string[] ProfileTags(string distinguishedName, string[] tagsIDs);

        /// <summary>
        /// Takes and returns an AssignmentsContainer for the object named in the path, with the
        /// container as the sole body value.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ProfileAssignment/{distinguishedName}")]
        AssignmentsContainer ProfileAssignment(string distinguishedName, AssignmentsContainer assignments);

        /// <summary>
        /// Pairs two distinguished names: the profile in the path and the WMI filter's
        /// distinguished name in the body, with a string as the result.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AssociatedWMIFilter/{distinguishedName}")]
        string AssociatedWMIFilter(string distinguishedName, string filterDistinguishedName);
    }
}
