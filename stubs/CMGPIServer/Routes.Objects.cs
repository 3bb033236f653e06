// Route handlers of the CMGPI server stand-in: ObjectsMan, the user routes of FormsAuth (ICMGPIUserMan),
// and the creation and removal of GPOs (EditorialMan NewGPO, DeleteGPO).
using System.Net;
using System.Reflection;
using BriteLix.Http;
using BriteLix.Interfaces;
using static BriteLix.Interfaces.RegisteredObject;

namespace CMGPIServer;

public partial class Routes
{
    private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static T Parse<T>(string value) where T : struct, Enum =>
        Enum.TryParse<T>(value, true, out var result) ? result : throw new Refusal(HttpStatusCode.BadRequest, $"{value} is not a {typeof(T).Name}");

    private AsyncOperationResult Done() => _store.NewRequest(null, 1);

    // ---- object requests
    private AsyncOperationResult Of(params AvailableTypes[][] types) => _store.Objects(_store.Seen.Where(i => types.Any(t => t.Contains(i.Ro.ObjectType))));

    public AsyncOperationResult ObjectsMan_RequestGPOs(Call c) => Of(TypesGPO);
    public AsyncOperationResult ObjectsMan_RequestContainers(Call c) => Of(TypesContainer);
    public AsyncOperationResult ObjectsMan_RequestIntuneProfiles(Call c) => Of(TypesIntuneProfile);
    public AsyncOperationResult ObjectsMan_RequestAdministrativeContainers(Call c) => Of(new[] { AvailableTypes.AdministrativeContainer });
    public AsyncOperationResult ObjectsMan_RequestControlledObjects(Call c) => _store.Objects(_store.Seen.Where(i => i.Ro.ObjectState == State.Controlled));
    public AsyncOperationResult ObjectsMan_RequestStoredObjects(Call c) => _store.Objects(_store.Items.Where(i => _store.Visible(i) && i.EverControlled));
    public AsyncOperationResult ObjectsMan_RequestRemovedGPOs(Call c) => _store.Objects(_store.Items.Where(i => _store.Visible(i) && i.Removed));
    public AsyncOperationResult ObjectsMan_RequestSingleObject(Call c) => _store.Objects(new[] { _store.Find(c["distinguishedName"]) });

    public AsyncOperationResult ObjectsMan_RequestDelegatedObjectsAllTypesAllOperations(Call c) => Delegated(c, null, null);
    public AsyncOperationResult ObjectsMan_RequestDelegatedObjectsAllTypes(Call c) => Delegated(c, Parse<TargetObjects>(c["objectType"]), null);
    public AsyncOperationResult ObjectsMan_RequestDelegatedObjects(Call c) => Delegated(c, Parse<TargetObjects>(c["objectType"]), Parse<TargetOperation>(c["operation"]));

    /// <summary>The objects on which the logged-in user holds a role: Editor for Editing, Approver for Approving.</summary>
    private AsyncOperationResult Delegated(Call c, TargetObjects? target, TargetOperation? operation)
    {
        var types = target switch { TargetObjects.GPO => TypesGPO, TargetObjects.Container => TypesContainer, TargetObjects.IntuneProfile => TypesIntuneProfile, _ => null };
        var role = operation switch { TargetOperation.Editing => SystemRoles.Editor, TargetOperation.Approving => SystemRoles.Approver, _ => null };
        return _store.Objects(_store.Seen.Where(i => (types == null || types.Contains(i.Ro.ObjectType))
            && i.Ro.Delegations.Any(r => Same(r.Login, c.User) && (role == null || Same(r.Role, role)))));
    }

    public RegisteredObjects ObjectsMan_GetObjects(Call c) =>
        _store.Request(c["requestId"]).Result as RegisteredObjects ?? throw new Refusal(HttpStatusCode.NotFound, $"the request {c["requestId"]} holds no objects");

    public LongOperationState ObjectsMan_TakeUntakeControlResult(Call c)
    {
        _store.Request(c["requestId"]);
        return new LongOperationState { IsFinished = true };
    }

    // ---- control
    public AsyncOperationResult ObjectsMan_TakeControl(Call c) => Control(c, c["gpoDistinguishedName"], TypesGPO, true);
    public AsyncOperationResult ObjectsMan_TakeControlOverContainer(Call c) => Control(c, c["containerDistinguishedName"], TypesContainer, true);
    public AsyncOperationResult ObjectsMan_TakeControlOverIntuneProfile(Call c) => Control(c, c["profileDistinguishedName"], TypesIntuneProfile, true);
    public AsyncOperationResult ObjectsMan_UnTakeControl(Call c) => Control(c, c["gpoDistinguishedName"], TypesGPO, false);
    public AsyncOperationResult ObjectsMan_UnTakeControlOverContainer(Call c) => Control(c, c["containerDistinguishedName"], TypesContainer, false);
    public AsyncOperationResult ObjectsMan_UnTakeControlOverIntuneProfile(Call c) => Control(c, c["profileDistinguishedName"], TypesIntuneProfile, false);
    public AsyncOperationResult ObjectsMan_ForceUnTakeControl(Call c) => Control(c, c["distinguishedName"], null, false, force: true);
    public AsyncOperationResult ObjectsMan_MassTakeControl(Call c) => Control(c, Body<string[]>(c), true, false);
    public AsyncOperationResult ObjectsMan_MassUnTakeControl(Call c) => Control(c, Body<string[]>(c), false, false);
    public AsyncOperationResult ObjectsMan_MassUnTakeControlWithForce(Call c) => Control(c, Body<string[]>(c), false, true);

    private AsyncOperationResult Control(Call c, string[] dns, bool take, bool force)
    {
        foreach (var dn in dns) SetControl(c, dn, null, take, force);
        return Done();
    }

    private AsyncOperationResult Control(Call c, string dn, AvailableTypes[] types, bool take, bool force = false)
    {
        SetControl(c, dn, types, take, force);
        return Done();
    }

    private void SetControl(Call c, string dn, AvailableTypes[] types, bool take, bool force)
    {
        var item = _store.Find(dn);
        if (types != null && !types.Contains(item.Ro.ObjectType))
            throw new Refusal(HttpStatusCode.BadRequest, $"{dn} is a {item.Ro.ObjectType}");
        if (take)
            TakeControl(c, item, CMGPIOperationType.TakeControl);
        else
        {
            if (!force && item.Ro.ObjectStatus.InWork())
                throw new Refusal(HttpStatusCode.Conflict, $"{dn} is checked out: check it in or cancel the check-out first");
            item.Ro.ObjectState = State.Uncontrolled;
            item.Ro.ObjectStatus = new Status(WorkflowEditStatus.InProduction, WorkflowApprovalStatus.NotAvailable);
        }
        _store.Record(c, take ? CMGPIOperationType.TakeControl : CMGPIOperationType.UntakeControl, item);
    }

    /// <summary>Controlled, with a first stored version 1.0.</summary>
    private void TakeControl(Call c, Item item, CMGPIOperationType operation)
    {
        item.Ro.ObjectState = State.Controlled;
        item.EverControlled = true;
        if (item.Versions.Count == 0) Store(c, item, 1, 0, operation);
    }

    /// <summary>Stores a version of what the cmdlets can edit of the object.</summary>
    private HistoryEntry Store(Call c, Item item, int major, int minor, CMGPIOperationType operation)
    {
        var entry = new HistoryEntry
        {
            ID = Guid.NewGuid().ToString(), VersionMajor = major, VersionMinor = minor, Author = c.User, ChangeDate = DateTime.UtcNow.ToString("o"),
            InitialOperationType = operation, ExtEditorComment = item.Ro.ExtEditorComment,
        };
        item.Versions.Add(new Stored(entry, item.Settings.ToArray(), item.LinkDetails.ToArray(), item.Ro.BlockGPOInheritance, item.Ro.WMIFilter));
        item.Ro.Version = entry.Version;
        return entry;
    }

    public RegisteredObjectCurrentState[] ObjectsMan_ObjectsStates(Call c) =>
        Body<string[]>(c).Select(_store.Find).Select(i => new RegisteredObjectCurrentState
        {
            DistinguishedName = i.DN, LastUpdated = i.Ro.LastUpdated, LastOperationResult = i.Ro.LastOperationResult, ObjectState = i.Ro.ObjectState,
        }).ToArray();

    public AsyncOperationResult ObjectsMan_ObjectName(Call c)
    {
        var item = _store.Find(c["distinguishedName"]);
        var old = item.Ro.Name;
        item.Ro.Name = Body<string>(c);
        _store.Record(c, CMGPIOperationType.RenameObject, item, $"renamed from {old}");
        return Done();
    }

    // ---- GPO lifecycle
    public AsyncOperationResult EditorialMan_CreateGPO(Call c)
    {
        var d = Body<NewGPODescription>(c);
        var domain = _store.Domain(d.Domain);
        if (!_store.AddedDomains.Contains(domain.FQDN)) throw new Refusal(HttpStatusCode.Conflict, $"the domain {domain.FQDN} is not added");
        var dn = $"CN={{{Guid.NewGuid().ToString().ToUpper()}}},CN=Policies,CN=System,{string.Join(",", domain.FQDN.Split('.').Select(p => "DC=" + p))}";
        var item = _store.NewItem(d.Name, dn, AvailableTypes.GPO, domain);
        if (!string.IsNullOrWhiteSpace(d.TemplateDN)) item.Settings = _store.Find(d.TemplateDN).Settings.ToList();
        TakeControl(c, item, CMGPIOperationType.CreateGPO);
        _store.Record(c, CMGPIOperationType.CreateGPO, item);
        if (d.Checkout) CheckOut(c, item);
        return _store.Objects(new[] { item });
    }

    public AsyncOperationResult EditorialMan_DeleteGPO(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        if (item.Ro.ObjectType != AvailableTypes.GPO) throw new Refusal(HttpStatusCode.BadRequest, $"{item.DN} is not a GPO");
        item.Removed = true;
        item.Ro.ObjectStatus = new Status(WorkflowEditStatus.Deleted, WorkflowApprovalStatus.NotAvailable);
        item.UnlinkedFrom.Clear();
        foreach (var container in _store.Items.Where(i => i.LinkDetails.RemoveAll(l => Same(l.TargetDistinguishedName, item.DN)) > 0))
            item.UnlinkedFrom.Add(container.DN);
        _store.Record(c, CMGPIOperationType.DeleteGPO, item);
        return Done();
    }

    public AsyncOperationResult ObjectsMan_Undelete(Call c) => Undelete(c, false);
    public AsyncOperationResult ObjectsMan_UndeleteWithLinks(Call c) => Undelete(c, true);

    private AsyncOperationResult Undelete(Call c, bool withLinks)
    {
        var item = _store.Find(c["distinguishedName"]);
        if (!item.Removed) throw new Refusal(HttpStatusCode.Conflict, $"{item.DN} is not removed");
        item.Removed = false;
        item.Ro.ObjectStatus = new Status(WorkflowEditStatus.InProduction, WorkflowApprovalStatus.NotAvailable);
        if (withLinks)
            foreach (var container in item.UnlinkedFrom.Select(_store.Find))
                container.LinkDetails.Add(new ContainerLinkDescription { TargetDistinguishedName = item.DN, Enabled = true });
        _store.Record(c, CMGPIOperationType.Undelete, item, withLinks ? "with links" : null);
        return Done();
    }

    // ---- administrative containers
    public string ObjectsMan_ProcessAdministrativeContainer(Call c)
    {
        var o = Body<RegisteredObject>(c);
        Item item;
        if (string.IsNullOrWhiteSpace(o.DistinguishedName))
        {
            item = _store.NewItem(o.Name, $"CN={o.Name},CN=AdministrativeContainers,CN=CMGPI", AvailableTypes.AdministrativeContainer, null);
            item.Ro.ObjectState = State.Controlled;
        }
        else
        {
            item = _store.Find(o.DistinguishedName);
            if (item.Ro.ObjectType != AvailableTypes.AdministrativeContainer) throw new Refusal(HttpStatusCode.BadRequest, $"{item.DN} is not an administrative container");
            item.Ro.Name = o.Name;
        }
        item.Ro.SystemComment = o.SystemComment;
        _store.Record(c, CMGPIOperationType.RenameObject, item, o.SystemComment);
        return item.DN;
    }

    private IEnumerable<Item> Members(Item container) => _store.Items.Where(i => Same(i.Ro.AdministrativeContainerDistinguishedName, container.DN));

    public object ObjectsMan_DeleteAdministrativeContainer(Call c)
    {
        if (c.Method != Methods.Delete) throw NotServed(c);
        var container = _store.Find(c["distinguishedName"]);
        bool push = c.Query.Contains("PushDelegations=true", StringComparison.OrdinalIgnoreCase);
        foreach (var member in Members(container).ToList())
        {
            if (push) member.Ro.Delegations = member.Ro.Delegations.Union(container.Ro.Delegations).ToArray();
            member.Ro.AdministrativeContainerDistinguishedName = null;
        }
        _store.Items.Remove(container);
        _store.Record(c, CMGPIOperationType.DeleteGPO, container, push ? "delegations pushed to its members" : null);
        return null;
    }

    public string[] ObjectsMan_ProcessAdministrativeContainerMembers(Call c)
    {
        var container = _store.Find(c["distinguishedName"]);
        if (c.Method == Methods.Post || c.Method == Methods.Put)
        {
            var members = Body<string[]>(c).Select(_store.Find).ToList();
            foreach (var old in Members(container).ToList()) old.Ro.AdministrativeContainerDistinguishedName = null;
            foreach (var member in members) member.Ro.AdministrativeContainerDistinguishedName = container.DN;
            _store.Record(c, CMGPIOperationType.MassControl, container, $"{members.Count} members");
        }
        return Members(container).Select(i => i.DN).ToArray();
    }

    // ---- roles on objects
    private static string KnownRole(string role) =>
        typeof(SystemRoles).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (string)f.GetValue(null)).FirstOrDefault(r => Same(r, role))
        ?? throw new Refusal(HttpStatusCode.BadRequest, $"{role} is not a role: the roles are those of SystemRoles");

    public object ObjectsMan_GrantRole(Call c)
    {
        var r = Body<ControlledItemUserRole>(c);
        var item = _store.Find(r.DistinguishedName);
        KnownRole(r.ItemUserRole.Role);
        if (!item.Ro.Delegations.Contains(r.ItemUserRole)) item.Ro.Delegations = item.Ro.Delegations.Append(r.ItemUserRole).ToArray();
        _store.Record(c, CMGPIOperationType.GrantRole, item, r.ItemUserRole.ToString());
        return null;
    }

    public UserRole[] ObjectsMan_GetAssociatedUsers(Call c) => _store.Find(c["distinguishedName"]).Ro.Delegations;

    public object ObjectsMan_RevokeRole(Call c)
    {
        if (c.Method != Methods.Delete) throw NotServed(c);
        var item = _store.Find(c["distinguishedName"]);
        var left = item.Ro.Delegations.Where(r => !(Same(r.Login, c["login"]) && Same(r.Role, c["role"]))).ToArray();
        if (left.Length == item.Ro.Delegations.Length) throw new Refusal(HttpStatusCode.NotFound, $"{c["login"]} holds no role {c["role"]} on {item.DN}");
        item.Ro.Delegations = left;
        _store.Record(c, CMGPIOperationType.RevokeRole, item, $"{c["login"]} {c["role"]}");
        return null;
    }

    public object ObjectsMan_SetDelegations(Call c)
    {
        foreach (var d in Body<ControlledItemDelegations[]>(c))
        {
            var item = _store.Find(d.DistinguishedName);
            foreach (var r in d.Delegations ?? new UserRole[0]) KnownRole(r.Role);
            item.Ro.Delegations = d.Delegations ?? new UserRole[0];
            _store.Record(c, CMGPIOperationType.GrantRole, item, $"{item.Ro.Delegations.Length} delegations set");
        }
        return null;
    }

    public UserRole[] ObjectsMan_CalcCollisionsOnAddingToContainer(Call c)
    {
        var container = _store.Find(c["containerDistinguishedName"]);
        return _store.Find(c["objectDistinguishedName"]).Ro.Delegations.Where(r => !container.Ro.Delegations.Contains(r)).ToArray();
    }

    // ---- system delegations
    public AsyncOperationResult ObjectsMan_GetSystemDelegations(Call c)
    {
        var item = _store.Find(c["distinguishedName"]);
        return _store.NewRequest(new SystemDelegations { IsFinished = true, Delegations = item.SystemDelegations.ToArray() }, item.SystemDelegations.Count);
    }

    public SystemDelegations ObjectsMan_GetSystemDelegationsInRequest(Call c) =>
        _store.Request(c["requestId"]).Result as SystemDelegations ?? throw new Refusal(HttpStatusCode.NotFound, $"the request {c["requestId"]} holds no system delegations");

    public AsyncOperationResult ObjectsMan_SetSystemDelegations(Call c)
    {
        var item = _store.Find(c["distinguishedName"]);
        item.SystemDelegations = Body<SystemDelegation[]>(c).ToList();
        _store.Record(c, CMGPIOperationType.SetSystemDelegation, item, $"{item.SystemDelegations.Count} system delegations");
        return Done();
    }

    // ---- users and system roles (FormsAuth serves ICMGPIUserMan)
    public UserContext FormsAuth_GetContext(Call c) => Context(User(c.User));
    public UserContext FormsAuth_GetContextForUser(Call c) => Context(User(c["login"]));
    public UserContext FormsAuth_GetContextForUserWithProvider(Call c)
    {
        var user = User(c["login"]);
        return Same(user.Provider.ToString(), c["provider"]) ? Context(user) : throw new Refusal(HttpStatusCode.NotFound, $"no user {c["login"]} of {c["provider"]}");
    }

    public object FormsAuth_GrantRole(Call c)
    {
        var r = Body<UserRole>(c);
        var role = KnownRole(r.Role);
        var user = User(r.Login, false);
        if (user == null) _store.Users.Add(user = new DirectoryUser { Login = r.Login, Provider = r.Provider, Roles = new string[0] });
        if (!user.Roles.Contains(role, StringComparer.OrdinalIgnoreCase)) user.Roles = user.Roles.Append(role).ToArray();
        _store.Record(c, CMGPIOperationType.GrantRole, null, r.ToString(), r.Login);
        return null;
    }

    public object FormsAuth_RevokeRole(Call c)
    {
        if (c.Method != Methods.Delete) throw NotServed(c);
        var user = User(c["login"]);
        if (!(user.Roles ?? new string[0]).Contains(c["role"], StringComparer.OrdinalIgnoreCase)) throw new Refusal(HttpStatusCode.NotFound, $"{user.Login} holds no role {c["role"]}");
        user.Roles = user.Roles.Where(r => !Same(r, c["role"])).ToArray();
        _store.Record(c, CMGPIOperationType.RevokeRole, null, $"{user.Login} {c["role"]}", user.Login);
        return null;
    }

    public byte[] FormsAuth_GetUserPhoto(Call c)
    {
        var user = User(c["login"]);
        return user.Photo == null ? throw new Refusal(HttpStatusCode.NotFound, $"{user.Login} has no photo") : File.ReadAllBytes(Path.Combine(_store.BaseDir, user.Photo));
    }

    public AsyncOperationResult FormsAuth_RequestAllUserContexts(Call c) =>
        _store.NewRequest(new UserContexts { IsFinished = true, Contexts = _store.Users.Select(Context).ToArray() }, _store.Users.Count);

    public UserContexts FormsAuth_GetAllUserContexts(Call c) =>
        _store.Request(c["requestId"]).Result as UserContexts ?? throw new Refusal(HttpStatusCode.NotFound, $"the request {c["requestId"]} holds no user contexts");
}
