// Route handlers of the CMGPI server stand-in: the workflow of controlled objects (EditorialMan, ApprovalMan),
// search in settings (SearchMan), audit events (AuditMan) and moving GPO settings to Intune (MigrationMan).
using System.Net;
using BriteLix.Http;
using BriteLix.Interfaces;
using static BriteLix.Interfaces.WorkflowEditStatus;
using static BriteLix.Interfaces.WorkflowApprovalStatus;

namespace CMGPIServer;

public partial class Routes
{
    /// <summary>The operation recorded for a change of one property; CMGPIOperationType has no member of its own for it.</summary>
    private const CMGPIOperationType Edit = CMGPIOperationType.StartEditing;

    private static bool Writes(Call c) => c.Method == Methods.Post || c.Method == Methods.Put;

    private static void Require(Item item, Func<Status, bool> allowed, string state)
    {
        if (!allowed(item.Ro.ObjectStatus))
            throw new Refusal(HttpStatusCode.Conflict, $"{item.DN} is {item.Ro.ObjectStatus}, not {state}");
    }

    private static bool IsCheckedOut(Status s) => s.EditStatus is CheckedOut or Editing;

    private void Set(Call c, Item item, WorkflowEditStatus edit, WorkflowApprovalStatus approval, CMGPIOperationType operation)
    {
        item.Ro.ObjectStatus = new Status(edit, approval);
        _store.Record(c, operation, item);
    }

    private void CheckOut(Call c, Item item, Stored version = null, CMGPIOperationType operation = CMGPIOperationType.CheckOut)
    {
        Require(item, s => !IsCheckedOut(s), "free to check out");
        version?.Restore(item);
        item.Ro.CurrentEditor = c.User;
        item.Ro.CurrentApprover = null;
        item.Ro.Plan = null;
        Set(c, item, CheckedOut, NotAvailable, operation);
    }

    private Stored LastStored(Item item) => item.Versions.Last();

    // ---- EditorialMan
    public AsyncOperationResult EditorialMan_CheckOut(Call c)
    {
        CheckOut(c, _store.Controlled(c["distinguishedName"]));
        return Done();
    }

    public AsyncOperationResult EditorialMan_CheckOutWithoutConsistencyCheck(Call c)
    {
        CheckOut(c, _store.Controlled(c["distinguishedName"]), null, CMGPIOperationType.CheckOutWithoutConsistencyCheck);
        return Done();
    }

    public AsyncOperationResult EditorialMan_RollbackToLatest(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        CheckOut(c, item, LastStored(item), CMGPIOperationType.IssueRollback);
        return Done();
    }

    public AsyncOperationResult EditorialMan_RequestRollback(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        var version = item.Versions.FirstOrDefault(v => Guid.Parse(v.Entry.ID) == Guid.Parse(c["versionID"]));
        if (version == null) throw new Refusal(HttpStatusCode.NotFound, $"{item.DN} has no version {c["versionID"]}");
        CheckOut(c, item, version, CMGPIOperationType.IssueRollback);
        return Done();
    }

    public AsyncOperationResult EditorialMan_CancelCheckOut(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, IsCheckedOut, "checked out");
        LastStored(item).Restore(item);
        item.Ro.CurrentEditor = null;
        Set(c, item, InProduction, NotAvailable, CMGPIOperationType.CancelCheckOut);
        return Done();
    }

    public string EditorialMan_StartEditing(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, s => s.EditStatus == CheckedOut, "checked out");
        Set(c, item, Editing, NotAvailable, CMGPIOperationType.StartEditing);
        return $@"\\localhost\CMGPI\Editing\{item.Ro.ID}";
    }

    public object EditorialMan_StopEditing(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, s => s.EditStatus == Editing, "in editing");
        Set(c, item, CheckedOut, NotAvailable, CMGPIOperationType.StopEditing);
        return null;
    }

    public AsyncOperationResult EditorialMan_CheckIn(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, IsCheckedOut, "checked out");
        Store(c, item, int.Parse(c["versionMajor"]), int.Parse(c["versionMinor"]), CMGPIOperationType.CheckIn);
        Set(c, item, CheckedIn, WaitingApproval, CMGPIOperationType.CheckIn);
        return Done();
    }

    public ContainerLinkDescription[] EditorialMan_ProcessContainerLinks(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        if (Writes(c))
        {
            item.LinkDetails = Body<ContainerLinkDescription[]>(c).ToList();
            _store.Record(c, Edit, item, $"{item.LinkDetails.Count} links set");
        }
        foreach (var link in item.LinkDetails)
            link.TargetCanonicalName = _store.Items.FirstOrDefault(i => Same(i.DN, link.TargetDistinguishedName))?.Ro.CanonicalName;
        return item.LinkDetails.ToArray();
    }

    public bool EditorialMan_ProcessContainerBlockGPOInheritance(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        if (Writes(c))
        {
            item.Ro.BlockGPOInheritance = Body<bool>(c);
            _store.Record(c, Edit, item, $"GPO inheritance {(item.Ro.BlockGPOInheritance == true ? "blocked" : "unblocked")}");
        }
        return item.Ro.BlockGPOInheritance ?? false;
    }

    public string EditorialMan_AssociatedWMIFilter(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        if (Writes(c))
        {
            var path = Body<string>(c);
            item.Ro.WMIFilter = string.IsNullOrEmpty(path) ? null
                : _store.Domain(item.Ro.DomainFQDN).WMIFilters?.FirstOrDefault(f => f.Path == path) ?? throw new Refusal(HttpStatusCode.NotFound, $"no WMI filter {path} in {item.Ro.DomainFQDN}");
            _store.Record(c, Edit, item, $"WMI filter {item.Ro.WMIFilter?.Name}");
        }
        return item.Ro.WMIFilter?.Path ?? "";
    }

    public ExtEditorComment EditorialMan_ExtEditorComment(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        if (Writes(c))
        {
            var comment = Body<ExtEditorComment>(c);
            (item.Ro.EditorComment, item.Ro.Severity, item.Ro.ChangeTicketNumber) = (comment.EditorComment, comment.Severity, comment.ChangeTicketNumber);
            _store.Record(c, Edit, item, "editor comment set");
        }
        return item.Ro.ExtEditorComment;
    }

    private IntuneSupplementary Intune(Call c, out Item item)
    {
        item = _store.Controlled(c["distinguishedName"]);
        return item.Ro.IntuneSupplementaryData ?? throw new Refusal(HttpStatusCode.BadRequest, $"{item.DN} is not an Intune entity");
    }

    public string EditorialMan_Description(Call c)
    {
        var data = Intune(c, out var item);
        if (Writes(c)) { data.Description = Body<string>(c); _store.Record(c, Edit, item, "description set"); }
        return data.Description;
    }

    public string[] EditorialMan_ProfileTags(Call c)
    {
        var data = Intune(c, out var item);
        if (Writes(c)) { data.Tags = Body<string[]>(c); _store.Record(c, Edit, item, "tags set"); }
        return data.Tags;
    }

    public AssignmentsContainer EditorialMan_ProfileAssignment(Call c)
    {
        var data = Intune(c, out var item);
        if (Writes(c))
        {
            var assignments = Body<AssignmentsContainer>(c).Assignments ?? new Assignment[0];
            data.AssignmentsData = new AssignmentsContainer
            {
                Assignments = assignments, Excluded = assignments.Count(a => a.AssignmentType == AssignmentType.Exclusion),
                Included = assignments.Count(a => a.AssignmentType != AssignmentType.Exclusion),
            };
            _store.Record(c, Edit, item, "assignments set");
        }
        return data.AssignmentsData;
    }

    // ---- ApprovalMan
    public object ApprovalMan_Approve(Call c) => Decide(c, Approved, CMGPIOperationType.Approve);
    public object ApprovalMan_Reject(Call c) => Decide(c, Rejected, CMGPIOperationType.Reject);

    private object Decide(Call c, WorkflowApprovalStatus decision, CMGPIOperationType operation)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, s => s.ApprovalStatus == WaitingApproval, "waiting for approval");
        item.Ro.CurrentApprover = c.User;
        Set(c, item, CheckedIn, decision, operation);
        return null;
    }

    public object ApprovalMan_CancelApproval(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, s => s.EditStatus == CheckedIn, "checked in");
        item.Ro.CurrentApprover = null;
        Set(c, item, CheckedOut, NotAvailable, CMGPIOperationType.CancelApproval);
        return null;
    }

    public AsyncOperationResult ApprovalMan_Deploy(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        Require(item, s => s.ApprovalStatus == Approved, "approved");
        Set(c, item, InProduction, Deployed, CMGPIOperationType.Deploy);
        return Done();
    }

    public object ApprovalMan_ScheduleDeployment(Call c)
    {
        var item = _store.Controlled(c["distinguishedName"]);
        if (c.Method == Methods.Delete)
        {
            Require(item, s => s.ApprovalStatus == ScheduledForDeployment, "scheduled for deployment");
            item.Ro.Plan = null;
            Set(c, item, CheckedIn, Approved, CMGPIOperationType.CancelDeployment);
            return null;
        }
        Require(item, s => s.ApprovalStatus == Approved, "approved");
        item.Ro.Plan = Body<DeploymentPlan>(c);
        Set(c, item, AwaitingDeployed, ScheduledForDeployment, CMGPIOperationType.ScheduleDeployment);
        return null;
    }

    public AsyncOperationResult ApprovalMan_RequestHistory(Call c)
    {
        var entries = _store.Find(c["distinguishedName"]).Versions.Select(v => v.Entry).ToArray();
        return _store.NewRequest(new HistoryEntries { IsFinished = true, Entries = entries }, entries.Length);
    }

    public HistoryEntries ApprovalMan_ReceiveHistory(Call c) =>
        _store.Request(c["requestId"]).Result as HistoryEntries ?? throw new Refusal(HttpStatusCode.NotFound, $"the request {c["requestId"]} holds no history");

    public ComparisonElement[] ApprovalMan_GetSettings(Call c) => _store.Find(c["distinguishedName"]).Settings.ToArray();

    private (Item Item, HistoryEntry Entry, ComparisonElement[] Settings) Version(string id)
    {
        var guid = Guid.Parse(id);
        foreach (var item in _store.Items)
            foreach (var v in item.Versions.Where(v => Guid.Parse(v.Entry.ID) == guid))
                return (item, v.Entry, v.Settings);
        throw new Refusal(HttpStatusCode.NotFound, $"no stored version {id}");
    }

    private static string Key(ComparisonElement e) => $"{e.Scope}|{e.Path}|{e.Name}";
    private static string Values(ComparisonElement e) => string.Join("|", (e.SettingsAdd ?? new ComparedSetting[0]).Select(s => $"{s.Name}={string.Join(",", s.Values ?? new object[0])}"));

    /// <summary>Compares the settings of two stored versions: a setting is added, removed, or changed in its values.</summary>
    public ComparisonResult ApprovalMan_Compare(Call c)
    {
        var left = Version(c["versionLeft"]);
        var right = Version(c["versionRight"]);
        var before = left.Settings.ToDictionary(Key);
        var after = right.Settings.ToDictionary(Key);
        var added = after.Where(a => !before.ContainsKey(a.Key)).Select(a => Element(a.Value, add: a.Value.SettingsAdd)).ToList();
        var removed = before.Where(b => !after.ContainsKey(b.Key)).Select(b => Element(b.Value, del: b.Value.SettingsAdd)).ToList();
        var changed = after.Where(a => before.TryGetValue(a.Key, out var b) && Values(b) != Values(a.Value)).Select(a => Element(a.Value, edit: a.Value.SettingsAdd)).ToList();
        return new ComparisonResult
        {
            Name = right.Item.Ro.Name, DistinguishedName = right.Item.DN, ObjectType = right.Item.Ro.ObjectType, ObjectStatus = right.Item.Ro.ObjectStatus,
            LastVersionMajor = left.Entry.VersionMajor, LastVersionMinor = left.Entry.VersionMinor, LastVersionModified = left.Entry.ChangeDate,
            CurrentVersionMajor = right.Entry.VersionMajor, CurrentVersionMinor = right.Entry.VersionMinor, CurrentVersionModified = right.Entry.ChangeDate,
            Added = added.Count, Removed = removed.Count, Changed = changed.Count, ComparisonElements = added.Concat(removed).Concat(changed).ToArray(),
            Severity = right.Entry.Severity, ChangeTicketNumber = right.Entry.ChangeTicketNumber,
        };
    }

    private static ComparisonElement Element(ComparisonElement e, ComparedSetting[] add = null, ComparedSetting[] del = null, ComparedSetting[] edit = null) =>
        new() { Path = e.Path, Scope = e.Scope, GPsPath = e.GPsPath, Name = e.Name, SettingsAdd = add, SettingsDel = del, SettingsEdit = edit };

    // ---- SearchMan
    public AsyncOperationResult SearchMan_StartSearch(Call c)
    {
        var filter = Body<SearchFilter>(c);
        var items = new List<SearchResultItem>();
        foreach (var item in _store.Seen.Where(i => filter.ObjectTypes.Contains(i.Ro.ObjectType)))
            foreach (var e in item.Settings)
            {
                string path = $"{e.Path}/{e.Name}", value = string.Join(", ", (e.SettingsAdd ?? new ComparedSetting[0]).SelectMany(s => s.Values ?? new object[0]));
                var inPath = filter.Place != SearchFilter.Places.SettingValue ? Search(path, filter) : null;
                var inValue = filter.Place != SearchFilter.Places.SettingPath ? Search(value, filter) : null;
                if (inPath == null && inValue == null) continue;
                items.Add(new SearchResultItem
                {
                    ObjectType = item.Ro.ObjectType, DomainFQDN = item.Ro.DomainFQDN, ObjectDistinguishedName = item.DN, ObjectDisplayName = item.Ro.Name,
                    SettingPath = inPath ?? new SearchInStringResult { Data = path }, SettingValue = inValue ?? new SearchInStringResult { Data = value },
                });
            }
        var count = _store.Seen.Count(i => filter.ObjectTypes.Contains(i.Ro.ObjectType));
        return _store.NewRequest(new SearchResults { IsFinished = true, Items = items.ToArray(), OverallCount = count, Processed = count }, items.Count);
    }

    private static SearchInStringResult Search(string data, SearchFilter filter)
    {
        int at = data.IndexOf(filter.Pattern, StringComparison.OrdinalIgnoreCase);
        bool fits = filter.Operator switch
        {
            SearchFilter.Operators.Equals => Same(data, filter.Pattern),
            SearchFilter.Operators.DoesNotEqual => !Same(data, filter.Pattern),
            SearchFilter.Operators.Contains => at >= 0,
            SearchFilter.Operators.DoesNotContain => at < 0,
            _ => at == 0,
        };
        return fits ? new SearchInStringResult { Data = data, StartPos = Math.Max(at, 0), EndPos = at < 0 ? 0 : at + filter.Pattern.Length } : null;
    }

    public SearchResults SearchMan_OperateSearch(Call c) =>
        _store.Request(c["searchRequestId"]).Result as SearchResults ?? throw new Refusal(HttpStatusCode.NotFound, $"the request {c["searchRequestId"]} is no search");

    // ---- AuditMan
    public AsyncOperationResult AuditMan_RequestOperationsStatuses(Call c) => Events(c, _store.Events);

    public AsyncOperationResult AuditMan_RequestWorkflowHistory(Call c)
    {
        var item = _store.Find(c["distinguishedName"]);
        return Events(c, _store.Events.Where(e => Same(e.DN, item.DN)));
    }

    /// <summary>The events that pass the filter (each field that is set narrows it), sorted as it asks.</summary>
    private AsyncOperationResult Events(Call c, IEnumerable<(string DN, OperationStatus Event)> events)
    {
        var f = c.HasBody ? (OperationStatusFilter)c.Body : new OperationStatusFilter();
        static bool Has(string filter, string value) => string.IsNullOrWhiteSpace(filter) || (value ?? "").Contains(filter, StringComparison.OrdinalIgnoreCase);
        static DateTime At(string s) => DateTime.Parse(s).ToUniversalTime();
        var list = events.Select(e => e.Event).Where(e =>
            (string.IsNullOrWhiteSpace(f.MinDateTime) || At(e.DateTime) >= At(f.MinDateTime))
            && (string.IsNullOrWhiteSpace(f.MaxDateTime) || At(e.DateTime) <= At(f.MaxDateTime))
            && (f.Actions == null || f.Actions.Contains(e.Operation))
            && (f.Locations == null || f.Locations.Any(l => Same(l, e.Location)))
            && (f.PossibleStatuses == null || f.PossibleStatuses.Contains(e.Status))
            && (string.IsNullOrWhiteSpace(f.AssociatedUser) || new[] { e.User, e.Editor, e.Approver }.Any(u => Same(u, f.AssociatedUser)))
            && Has(f.ObjectName, e.ObjectName) && Has(f.User, e.User) && Has(f.Version, e.Version) && Has(f.EditorComment, e.EditorComment)
            && Has(f.Severity, e.Severity) && Has(f.ChangeTicketNumber, e.ChangeTicketNumber) && Has(f.Editor, e.Editor) && Has(f.Approver, e.Approver)).ToList();
        if (!string.IsNullOrWhiteSpace(f.FieldToSort))
        {
            var field = typeof(OperationStatus).GetProperty(f.FieldToSort) ?? throw new Refusal(HttpStatusCode.BadRequest, $"{f.FieldToSort} is no field of an event");
            list = (f.SortAscending == false ? list.OrderByDescending(field.GetValue) : list.OrderBy(field.GetValue)).ToList();
        }
        return _store.NewRequest(new OperationStatuses { IsFinished = true, Statuses = list.ToArray() }, list.Count);
    }

    public OperationStatuses AuditMan_GetRequestedStatuses(Call c) =>
        _store.Request(c["requestId"]).Result as OperationStatuses ?? throw new Refusal(HttpStatusCode.NotFound, $"the request {c["requestId"]} holds no events");

    // ---- MigrationMan
    public IntuneSettingDescription MigrationMan_GetIntuneSetting(Call c)
    {
        var s = Body<GPOSettingDescription>(c);
        return Mapping(m => Same(m.GPOSetting.Scope, s.Scope) && Same(m.GPOSetting.PolicyPath, s.PolicyPath) && Same(m.GPOSetting.PolicySettingName, s.PolicySettingName))
            ?? throw new Refusal(HttpStatusCode.NotFound, $"no Intune setting is mapped to {s.Scope} {s.PolicyPath}/{s.PolicySettingName}");
    }

    private IntuneSettingDescription Mapping(Func<SettingMapping, bool> fits) => (_store.Directory.SettingsMap ?? new SettingMapping[0]).FirstOrDefault(fits)?.IntuneSetting;

    public OperationResult[] MigrationMan_PerformMigration(Call c) => Body<MigrationData[]>(c).Select(d =>
    {
        var profile = _store.Seen.FirstOrDefault(i => Same(i.DN, d.SettingsCatalogDistinguishedName) && i.Ro.IntuneSupplementaryData?.EntityType == IntuneEntityType.SettingsCatalog);
        if (profile == null)
            return new OperationResult { FinalState = PossibleOperationStates.Failed, Description = $"no settings catalog profile {d.SettingsCatalogDistinguishedName}" };
        var name = Mapping(m => Same(m.IntuneSetting.Id, d.IntuneSettingId))?.Name ?? d.IntuneSettingId;
        profile.Settings.RemoveAll(e => e.Path == d.IntuneSettingId);
        profile.Settings.Add(new ComparisonElement
        {
            Path = d.IntuneSettingId, Scope = "Device", Name = name,
            SettingsAdd = (d.Data ?? new DataItem[0]).Select(i => new ComparedSetting { Name = i.Name, Values = new object[] { i.Value } }).ToArray(),
        });
        _store.Record(c, CMGPIOperationType.InitService, profile, $"setting {name} moved in");
        return new OperationResult { FinalState = PossibleOperationStates.Success, Description = $"{name} added to {profile.Ro.Name}" };
    }).ToArray();
}
