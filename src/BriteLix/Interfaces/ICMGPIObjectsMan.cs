/*
 * Declares the WCF REST contract that lists, takes under control, releases, delegates, renames and
 * restores directory objects such as GPOs, containers and Intune profiles. Every operation uses
 * bare message bodies. Because of that, each method reads at most one parameter from the request
 * body, and every other parameter comes from a UriTemplate path segment. Many operations return an
 * AsyncOperationResult rather than data. Separate routes take a {requestId} segment and return
 * registered objects, a LongOperationState or system delegations.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    /// <summary>
    /// WCF binds each {placeholder} in a UriTemplate to the String parameter with the same name.
    /// WCF rejects a placeholder with no matching parameter, so renaming a parameter means renaming
    /// its placeholder too.
    /// </summary>
    [ServiceContract]
    public interface ICMGPIObjectsMan
    {        
        /// <summary>
        /// The parameterless Request* routes from here down to RequestStoredObjects share one
        /// shape: a GET with no input that returns an AsyncOperationResult rather than the objects
        /// themselves.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestGPOs")]
        AsyncOperationResult RequestGPOs();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestContainers")]
        AsyncOperationResult RequestContainers();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestIntuneProfiles")]
        AsyncOperationResult RequestIntuneProfiles();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestAdministrativeContainers")]
        AsyncOperationResult RequestAdministrativeContainers();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestControlledObjects")]
        AsyncOperationResult RequestControlledObjects();

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestStoredObjects")]
        AsyncOperationResult RequestStoredObjects();

        /// <summary>
        /// This method is bound to the bare RequestDelegatedObjects route even though its name
        /// carries an AllTypesAllOperations suffix. Clients address it by the route string, not by
        /// the method name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestDelegatedObjects")]
        AsyncOperationResult RequestDelegatedObjectsAllTypesAllOperations();

        /// <summary>
        /// This route matches RequestDelegatedObjects followed by exactly one more segment. That
        /// segment is passed unparsed as the objectType string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestDelegatedObjects/{objectType}")]
        AsyncOperationResult RequestDelegatedObjectsAllTypes(String objectType);

        /// <summary>
        /// Two extra segments reach this method; for example, RequestDelegatedObjects/A/B binds
        /// objectType = "A" and operation = "B". The three delegated-object routes differ only in
        /// how many segments follow the base, and WCF chooses among them by that count.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestDelegatedObjects/{objectType}/{operation}")]
        AsyncOperationResult RequestDelegatedObjects(String objectType, String operation);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestRemovedGPOs")]
        AsyncOperationResult RequestRemovedGPOs();

        /// <summary>
        /// A distinguished name contains commas and equals signs and must arrive as a single path
        /// segment, so clients must URL-encode it. An unencoded '/' would add a segment, and the
        /// template would no longer match.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "RequestSingleObject/{distinguishedName}")]
        AsyncOperationResult RequestSingleObject(String distinguishedName);

        /// <summary>
        /// Unlike the Request* calls, this returns RegisteredObjects directly for the requestId
        /// string taken from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ObjectsInRequest/{requestId}")]
        RegisteredObjects GetObjects(String requestId);

        /// <summary>
        /// Control changes for GPOs, containers and Intune profiles come in Take/UnTake pairs of
        /// identical shape. Each takes one distinguished name from the path and returns an
        /// AsyncOperationResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "TakeControlOverGPO/{gpoDistinguishedName}")]
        AsyncOperationResult TakeControl(String gpoDistinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "UnTakeControlOverGPO/{gpoDistinguishedName}")]
        AsyncOperationResult UnTakeControl(String gpoDistinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "TakeControlOverContainer/{containerDistinguishedName}")]
        AsyncOperationResult TakeControlOverContainer(String containerDistinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "UnTakeControlOverContainer/{containerDistinguishedName}")]
        AsyncOperationResult UnTakeControlOverContainer(String containerDistinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "TakeControlOverIntuneProfile/{profileDistinguishedName}")]
        AsyncOperationResult TakeControlOverIntuneProfile(String profileDistinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "UnTakeControlOverIntuneProfile/{profileDistinguishedName}")]
        AsyncOperationResult UnTakeControlOverIntuneProfile(String profileDistinguishedName);

        

        /// <summary>
        /// This returns a LongOperationState for a requestId, not an AsyncOperationResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "TakeUntakeControlResult/{requestId}")]
        LongOperationState TakeUntakeControlResult(String requestId);

        //roles - delegate user
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Roles/Collisions/{containerDistinguishedName}/{objectDistinguishedName}")]
        UserRole[] CalcCollisionsOnAddingToContainer(String containerDistinguishedName, String objectDistinguishedName);

        /// <summary>
        /// Method "*" accepts any HTTP verb on the bare Roles route, and the whole body is
        /// deserialized as one ControlledItemUserRole.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Roles")]
        void GrantRole(ControlledItemUserRole role);
        
        /// <summary>
        /// Roles/{distinguishedName} and the three-segment RevokeRole route share the Roles prefix
        /// with GrantRole. WCF tells them apart by the number of segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Roles/{distinguishedName}")]
        UserRole[] GetAssociatedUsers(String distinguishedName);
        
        /// <summary>
        /// All three values come from the path, so nothing is read from the body even though
        /// RequestFormat is JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Roles/{distinguishedName}/{login}/{role}")]
        void RevokeRole(String distinguishedName, String login, String role);

        //delegate operations
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Delegations")]
        void SetDelegations(ControlledItemDelegations[] delegations);

        //delegate from system to admin container operations
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SystemDelegations/{distinguishedName}")]
        AsyncOperationResult GetSystemDelegations(String distinguishedName);
        
        /// <summary>
        /// distinguishedName is bound from the path, which leaves the SystemDelegation array as the
        /// only parameter for the bare body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ProcessSystemDelegations/{distinguishedName}")]
        AsyncOperationResult SetSystemDelegations(String distinguishedName, SystemDelegation[] delegations);

        /// <summary>
        /// This returns SystemDelegations directly for a requestId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SystemDelegationsInRequest/{requestId}")]
        SystemDelegations GetSystemDelegationsInRequest(String requestId);

        //state operations
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SetChangedOutside/{distinguishedName}/true")]
        void MarkObjectAsChangedOutside(String distinguishedName);

        /// <summary>
        /// The trailing literal picks the method: SetChangedOutside/{distinguishedName}/true goes
        /// to MarkObjectAsChangedOutside, and /false comes here. Any other final segment matches
        /// neither route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "SetChangedOutside/{distinguishedName}/false")]
        void MarkObjectAsNotChangedOutside(String distinguishedName);

        /// <summary>
        /// The Mass* routes take the whole list of distinguished names from the request body, so
        /// the names need no path encoding.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ObjectsStates/TakeControl")]
        AsyncOperationResult MassTakeControl(String[] distinguishedNames);

        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ObjectsStates/UnTakeControl")]
        AsyncOperationResult MassUnTakeControl(String[] distinguishedNames);

        /// <summary>
        /// This differs from MassUnTakeControl only by its route string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ObjectsStates/UnTakeControlWithForce")]
        AsyncOperationResult MassUnTakeControlWithForce(String[] distinguishedNames);

        /// <summary>
        /// Unlike the other Mass* routes, this returns the states directly as an array instead of
        /// an AsyncOperationResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ObjectsStates")]
        RegisteredObjectCurrentState[] ObjectsStates(String[] distinguishedNames);

        /// <summary>
        /// distinguishedName is bound from the path, and name is the bare body. For example, a call
        /// to ObjectNames/{dn} carries the new name as the whole body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ObjectNames/{distinguishedName}")]
        AsyncOperationResult ObjectName(String distinguishedName, string name); 

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ForceUnTakeControl/{distinguishedName}")]
        AsyncOperationResult ForceUnTakeControl(String distinguishedName);

        //administrative containers
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AdministrativeContainers")]
        String ProcessAdministrativeContainer(RegisteredObject container);

        /// <summary>
        /// This shares the AdministrativeContainers prefix with ProcessAdministrativeContainer. The
        /// bare route takes a RegisteredObject body and returns a String, while one extra segment
        /// routes here, whatever the HTTP verb.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AdministrativeContainers/{distinguishedName}")]
        void DeleteAdministrativeContainer(String distinguishedName);

        /// <summary>
        /// The container name comes from the path and the members array from the body; the method
        /// returns a String array.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "*", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AdministrativeContainerMembers/{distinguishedName}")]
        String[] ProcessAdministrativeContainerMembers(String distinguishedName, String[] members);
        
        /// <summary>
        /// Undelete and UndeleteWithLinks take the same single path segment and differ only by
        /// route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Undelete/{distinguishedName}")]
        AsyncOperationResult Undelete(String distinguishedName);

        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "UndeleteWithLinks/{distinguishedName}")]
        AsyncOperationResult UndeleteWithLinks(String distinguishedName);
    }



}
