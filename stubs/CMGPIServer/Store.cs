// The in-memory state of the CMGPI server stand-in, built from the directory file.
using System.Net;
using System.Text;
using BriteLix.Interfaces;

namespace CMGPIServer;

/// <summary>An AD or Intune object with what the stand-in keeps beside its RegisteredObject.</summary>
public class Item
{
    public RegisteredObject Ro;
    public string Tenant;
    public IntunePlatformType Platform;
    public List<ComparisonElement> Settings = new();
    public List<Stored> Versions = new();
    public List<SystemDelegation> SystemDelegations = new();
    public List<ContainerLinkDescription> LinkDetails = new();
    public List<string> UnlinkedFrom = new();
    public bool Removed, EverControlled;
    public string DN => Ro.DistinguishedName;
}

/// <summary>A stored version of an object: its history entry and what the cmdlets can edit.</summary>
public record Stored(HistoryEntry Entry, ComparisonElement[] Settings, ContainerLinkDescription[] Links, bool? Block, WMIFilter WMIFilter)
{
    /// <summary>Sets the object back to this version.</summary>
    public void Restore(Item item)
    {
        item.Settings = Settings.ToList();
        item.LinkDetails = Links.ToList();
        item.Ro.BlockGPOInheritance = Block;
        item.Ro.WMIFilter = WMIFilter;
    }
}

public class Store
{
    public readonly DirectoryFile Directory;
    public readonly string BaseDir;
    public readonly StringBuilder Log = new();
    public readonly List<Item> Items = new();
    public readonly List<string> AddedDomains = new();
    public readonly Dictionary<string, string> DomainDCs = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, AppRegistrationMaterial> Tenants = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, string> Settings = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, string> DeviceManagement = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<Guid, (object Result, int Count)> Requests = new();
    public readonly List<(string DN, OperationStatus Event)> Events = new();
    public readonly List<DirectoryUser> Users;
    public AppRegistrationMaterial Saml;
    public SMTPSettings Smtp;

    public Store(DirectoryFile directory, string baseDir)
    {
        Directory = directory;
        BaseDir = baseDir;
        Users = (directory.Users ?? new DirectoryUser[0]).ToList();
        foreach (var d in directory.Domains ?? new DirectoryDomain[0])
        {
            foreach (var c in d.Containers ?? new DirectoryContainer[0])
            {
                var item = NewItem(c.Name, c.DN, c.Type, d);
                item.Ro.BlockGPOInheritance = false;
                item.LinkDetails = (c.Links ?? new string[0]).Select(l => new ContainerLinkDescription { TargetDistinguishedName = l, Enabled = true }).ToList();
            }
            foreach (var g in d.GPOs ?? new DirectoryGPO[0])
            {
                var item = NewItem(g.Name, g.DN, RegisteredObject.AvailableTypes.GPO, d);
                item.Settings = (g.Settings ?? new ComparisonElement[0]).ToList();
                item.SystemDelegations = (g.SystemDelegations ?? new SystemDelegation[0]).ToList();
            }
        }
        foreach (var t in directory.Tenants ?? new DirectoryTenant[0])
            foreach (var p in t.Profiles ?? new DirectoryProfile[0])
            {
                var item = NewItem(p.Name, p.DN, RegisteredObject.AvailableTypes.IntuneProfile, null);
                item.Tenant = t.TenantId;
                item.Platform = p.Platform;
                item.Settings = (p.Settings ?? new ComparisonElement[0]).ToList();
                item.Ro.IntuneSupplementaryData = new IntuneSupplementary
                {
                    Platform = p.Platform.ToString(), EntityType = p.EntityType, Type = p.EntityType.ToString(),
                    Tags = new string[0], AssignmentsData = new AssignmentsContainer { Assignments = new Assignment[0] },
                };
            }
    }

    public Item NewItem(string name, string dn, RegisteredObject.AvailableTypes type, DirectoryDomain domain)
    {
        var now = DateTime.UtcNow.ToString("o");
        var item = new Item
        {
            Ro = new RegisteredObject
            {
                ID = Guid.NewGuid(), Name = name, DistinguishedName = dn, ObjectType = type,
                DomainFQDN = domain?.FQDN, ForestRootFQDN = domain?.ForestRoot, CanonicalName = domain == null ? name : $"{domain.FQDN}/{name}",
                ObjectState = RegisteredObject.State.Uncontrolled, ObjectStatus = new Status(WorkflowEditStatus.InProduction, WorkflowApprovalStatus.NotAvailable),
                Delegations = new UserRole[0], Created = now, LastUpdated = now,
            },
        };
        Items.Add(item);
        return item;
    }

    public DirectoryDomain Domain(string fqdn) =>
        Directory.Domains?.FirstOrDefault(d => string.Equals(d.FQDN, fqdn, StringComparison.OrdinalIgnoreCase))
        ?? throw new Refusal(HttpStatusCode.NotFound, $"the domain {fqdn} is not in the directory");

    public DirectoryTenant Tenant(string id) => Directory.Tenants?.FirstOrDefault(t => string.Equals(t.TenantId, id, StringComparison.OrdinalIgnoreCase));

    /// <summary>The tenants that have an app registration, as the directory holds them.</summary>
    public IEnumerable<DirectoryTenant> RegisteredTenants => Tenants.Keys.Select(Tenant).Where(t => t != null);

    /// <summary>Objects of a domain are seen while it is added; Intune objects while their tenant has a registration.</summary>
    public bool Visible(Item i) =>
        i.Ro.ObjectType == RegisteredObject.AvailableTypes.AdministrativeContainer
        || (i.Tenant != null ? Tenants.ContainsKey(i.Tenant) : AddedDomains.Contains(i.Ro.DomainFQDN, StringComparer.OrdinalIgnoreCase));

    public IEnumerable<Item> Seen => Items.Where(i => Visible(i) && !i.Removed);

    public Item Find(string dn) =>
        Items.FirstOrDefault(i => Visible(i) && string.Equals(i.DN, dn, StringComparison.OrdinalIgnoreCase))
        ?? throw new Refusal(HttpStatusCode.NotFound, $"no object {dn}");

    public Item Controlled(string dn)
    {
        var item = Find(dn);
        if (item.Ro.ObjectState != RegisteredObject.State.Controlled)
            throw new Refusal(HttpStatusCode.Conflict, $"{dn} is not under control");
        return item;
    }

    public AsyncOperationResult NewRequest(object result, int count)
    {
        var id = Guid.NewGuid();
        Requests[id] = (result, count);
        return new AsyncOperationResult { RequestID = id };
    }

    public (object Result, int Count) Request(string id) =>
        Guid.TryParse(id, out var guid) && Requests.TryGetValue(guid, out var r) ? r : throw new Refusal(HttpStatusCode.NotFound, $"no request {id}");

    public AsyncOperationResult Objects(IEnumerable<Item> items)
    {
        var list = items.Select(i => { i.Ro.Links = i.LinkDetails.Select(l => l.TargetDistinguishedName).ToArray(); i.Ro.UpdateApplicablePermissions(); return i.Ro; }).ToArray();
        return NewRequest(new RegisteredObjects { IsFinished = true, Descriptions = list }, list.Length);
    }

    /// <summary>Records the audit event of a change.</summary>
    public void Record(Call call, CMGPIOperationType operation, Item item, string description = null, string name = null, string location = null)
    {
        var e = new OperationStatus
        {
            DateTime = DateTime.UtcNow.ToString("o"), Operation = operation, Status = PossibleOperationStates.Success,
            ObjectName = item?.Ro.Name ?? name, Location = item?.Ro.DomainFQDN ?? item?.Tenant ?? location, Description = description,
            User = call.User, UserAddress = call.Address, Version = item?.Ro.Version,
            EditorComment = item?.Ro.EditorComment, Severity = item?.Ro.Severity, ChangeTicketNumber = item?.Ro.ChangeTicketNumber,
            Editor = item?.Ro.CurrentEditor, Approver = item?.Ro.CurrentApprover,
        };
        Events.Add((item?.DN, e));
        if (item != null)
        {
            item.Ro.LastUpdated = e.DateTime;
            item.Ro.LastOperationResult = new OperationResult { FinalState = PossibleOperationStates.Success, Description = description ?? operation.ToString() };
        }
    }
}
