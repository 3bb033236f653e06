// Route handlers of the CMGPI server stand-in, named {Interface}_{contract method}: logins, DomainsMan,
// SettingsMan, LicensingMan and StatisticsMan. Program.Dispatch finds them by the contract's name.
using System.Net;
using System.Text;
using BriteLix.Http;
using BriteLix.Interfaces;

namespace CMGPIServer;

public partial class Routes
{
    private readonly Store _store;

    public Routes(Store store) { _store = store; }

    private static Refusal NotServed(Call c) => new(HttpStatusCode.MethodNotAllowed, $"{c.Method} is not served here");

    private T Body<T>(Call c) => c.HasBody ? (T)c.Body : throw new Refusal(HttpStatusCode.BadRequest, $"a {typeof(T).Name} body is expected");

    private DirectoryUser User(string login, bool required = true) =>
        _store.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase))
        ?? (required ? throw new Refusal(HttpStatusCode.NotFound, $"no user {login}") : null);

    private static UserContext Context(DirectoryUser u) => new() { Name = u.Login, Roles = u.Roles ?? new string[0], Provider = u.Provider };

    // ---- logins: the stand-in signs in no one for real; it answers the directory's user and sets the session cookie
    public UserContext WinAuth_Login(Call c) => Context(User(_store.Directory.LoggedIn));
    public UserContext SamlAuth_Login(Call c) => Context(User(_store.Directory.LoggedIn));
    public UserContext FormsAuth_Login(Call c) =>
        Context(User(Body<UserCredentials>(c).Login, false) ?? throw new Refusal(HttpStatusCode.Unauthorized, "unknown user or wrong password"));

    // ---- DomainsMan
    public DomainDescription[] DomainsMan_OperateDomain(Call c)
    {
        if (c.Method == Methods.Post)
        {
            var domain = _store.Domain(Body<DomainFQDN>(c).FQDN);
            if (!_store.AddedDomains.Contains(domain.FQDN))
            {
                _store.AddedDomains.Add(domain.FQDN);
                _store.Record(c, CMGPIOperationType.InitService, null, $"domain {domain.FQDN} added", domain.FQDN, domain.FQDN);
            }
        }
        else if (c.Method != Methods.Get) throw NotServed(c);
        return _store.AddedDomains.Select(f => new DomainDescription { FQDN = f, ForestRoot = _store.Domain(f).ForestRoot }).ToArray();
    }

    public object DomainsMan_DeleteDomain(Call c)
    {
        if (c.Method != Methods.Delete) throw NotServed(c);
        var fqdn = _store.AddedDomains.FirstOrDefault(f => string.Equals(f, c["domainFQDN"], StringComparison.OrdinalIgnoreCase))
            ?? throw new Refusal(HttpStatusCode.NotFound, $"the domain {c["domainFQDN"]} is not added");
        _store.AddedDomains.Remove(fqdn);
        _store.Record(c, CMGPIOperationType.InitService, null, $"domain {fqdn} removed", fqdn, fqdn);
        return null;
    }

    public DCDescription[] DomainsMan_GetAvailableDCs(Call c) => _store.Domain(c["domainFQDN"]).DCs;

    public string DomainsMan_OperateDomainDC(Call c)
    {
        var domain = _store.Domain(c["domainFQDN"]);
        if (c.Method == Methods.Post)
        {
            var dc = Body<string>(c);
            if (!domain.DCs.Any(d => string.Equals(d.FQDN, dc, StringComparison.OrdinalIgnoreCase)))
                throw new Refusal(HttpStatusCode.BadRequest, $"{dc} is not a domain controller of {domain.FQDN}");
            _store.DomainDCs[domain.FQDN] = dc;
            _store.Record(c, CMGPIOperationType.InitService, null, $"domain controller {dc} in use", domain.FQDN, domain.FQDN);
        }
        return _store.DomainDCs.TryGetValue(domain.FQDN, out var used) ? used : domain.DCs.First(d => d.IsPDC).FQDN;
    }

    public WMIFilter[] DomainsMan_GetAvailableWMIFilters(Call c) => _store.Domain(c["domainFQDN"]).WMIFilters ?? new WMIFilter[0];

    public string[] DomainsMan_Tenants(Call c) => _store.Tenants.Keys.ToArray();

    public AppRegistrationMaterial DomainsMan_AppRegistration(Call c)
    {
        var id = c["TenantId"];
        switch (c.Method)
        {
            case Methods.Get:
                return _store.Tenants.TryGetValue(id, out var m) ? m : throw new Refusal(HttpStatusCode.NotFound, $"the tenant {id} has no app registration");
            case Methods.Post:
            case Methods.Put:
                var material = Body<AppRegistrationMaterial>(c);
                material.TenantId ??= id;
                _store.Tenants[id] = material;
                _store.Record(c, CMGPIOperationType.InitService, null, $"app registration of tenant {id} set", id, id);
                return material;
            case Methods.Delete:
                if (!_store.Tenants.Remove(id)) throw new Refusal(HttpStatusCode.NotFound, $"the tenant {id} has no app registration");
                _store.Record(c, CMGPIOperationType.InitService, null, $"app registration of tenant {id} removed", id, id);
                return null;
        }
        throw NotServed(c);
    }

    public object DomainsMan_TestAppRegistration(Call c)
    {
        var m = Body<AppRegistrationMaterial>(c);
        if (new[] { m.TenantId, m.AppId, m.SecretId, m.SecretValue }.Any(string.IsNullOrWhiteSpace))
            throw new Refusal(HttpStatusCode.BadRequest, "the tenant id, app id, secret id and secret value must all be given");
        if (_store.Tenant(c["tenantId"]) == null)
            throw new Refusal(HttpStatusCode.NotFound, $"the tenant {c["tenantId"]} is not in the directory");
        return null;
    }

    public AppRegistrationMaterial DomainsMan_SAMLRegistration(Call c)
    {
        if (c.Method == Methods.Post || c.Method == Methods.Put)
        {
            _store.Saml = Body<AppRegistrationMaterial>(c);
            _store.Record(c, CMGPIOperationType.InitService, null, "SSO app registration set", _store.Saml.TenantId, _store.Saml.TenantId);
        }
        return _store.Saml ?? throw new Refusal(HttpStatusCode.NotFound, "no SSO app registration is set");
    }

    public IntuneTag[] DomainsMan_AvailableTags(Call c) => _store.RegisteredTenants.SelectMany(t => t.Tags ?? new IntuneTag[0]).ToArray();

    private IEnumerable<AzureADGroup> Groups => _store.RegisteredTenants.SelectMany(t => t.Groups ?? new AzureADGroup[0]);
    private IEnumerable<AssignmentFilter> Filters(DirectoryTenant t) => t?.AssignmentFilters ?? new AssignmentFilter[0];

    public AzureADGroup[] DomainsMan_GetAzureADGroups(Call c) =>
        Groups.Where(g => g.DisplayName.Contains(c["name"], StringComparison.OrdinalIgnoreCase)).ToArray();

    public AzureADGroup DomainsMan_GetAzureADGroupsByID(Call c) =>
        Groups.FirstOrDefault(g => g.ID == c["id"]) ?? throw new Refusal(HttpStatusCode.NotFound, $"no Azure AD group {c["id"]}");

    public AssignmentFilter[] DomainsMan_GetApplicableAssignmentFilters(Call c)
    {
        var profile = _store.Find(c["distinguishedName"]);
        return Filters(_store.Tenant(profile.Tenant)).Where(f => f.PlatformType == profile.Platform).ToArray();
    }

    public AssignmentFilter DomainsMan_GetAssignmentFilterByID(Call c) =>
        _store.RegisteredTenants.SelectMany(Filters).FirstOrDefault(f => f.ID == c["id"]) ?? throw new Refusal(HttpStatusCode.NotFound, $"no assignment filter {c["id"]}");

    /// <summary>Stands for the tenant's device-management API: keeps the data string of each action.</summary>
    public string DomainsMan_InvokeDeviceManagement(Call c)
    {
        var action = c["action"];
        switch (c.Method)
        {
            case Methods.Get:
                return _store.DeviceManagement.TryGetValue(action, out var data) ? data : throw new Refusal(HttpStatusCode.NotFound, $"nothing is stored under {action}");
            case Methods.Post:
            case Methods.Patch:
                _store.DeviceManagement[action] = Body<string>(c);
                _store.Record(c, CMGPIOperationType.InitService, null, $"device management {action} set", action);
                return _store.DeviceManagement[action];
            case Methods.Delete:
                _store.DeviceManagement.Remove(action);
                _store.Record(c, CMGPIOperationType.InitService, null, $"device management {action} removed", action);
                return null;
        }
        throw NotServed(c);
    }

    // ---- SettingsMan
    public SMTPSettings SettingsMan_SMTPSettings(Call c)
    {
        if (c.Method == Methods.Post || c.Method == Methods.Put)
        {
            _store.Smtp = Body<SMTPSettings>(c);
            _store.Record(c, CMGPIOperationType.InitService, null, "SMTP settings set", _store.Smtp.Server);
        }
        return _store.Smtp;
    }

    public object SettingsMan_SendTestEmail(Call c)
    {
        var s = Body<SMTPSettings>(c);
        if (string.IsNullOrWhiteSpace(s.Server) || string.IsNullOrWhiteSpace(s.FromAddress))
            throw new Refusal(HttpStatusCode.BadRequest, "the SMTP server and the from address must be set");
        return null;
    }

    public bool SettingsMan_WasInitialSetupCompleted(Call c) => _store.AddedDomains.Count > 0;

    public string SettingsMan_ProcessSetting(Call c)
    {
        var id = c["settingId"];
        if (c.Method == Methods.Post || c.Method == Methods.Put)
            SetSetting(c, id, Body<string>(c));
        return _store.Settings.TryGetValue(id, out var value) ? value : throw new Refusal(HttpStatusCode.NotFound, $"the setting {id} is not set");
    }

    public object SettingsMan_SetSettings(Call c)
    {
        foreach (var s in Body<Setting[]>(c)) SetSetting(c, s.Id, s.Value);
        return null;
    }

    private void SetSetting(Call c, string id, string value)
    {
        _store.Settings[id] = value;
        _store.Record(c, CMGPIOperationType.InitService, null, $"setting {id} set", id);
    }

    public Setting[] SettingsMan_GetSettings(Call c) =>
        c["settingsNames"].Split(',').Where(_store.Settings.ContainsKey).Select(n => new Setting { Id = n, Value = _store.Settings[n] }).ToArray();

    public byte[] SettingsMan_GetLogs(Call c) => Encoding.UTF8.GetBytes(_store.Log.ToString());

    // ---- LicensingMan: no licence is installed, none is accepted and no key exists
    public LicenseData LicensingMan_ProceedLicense(Call c)
    {
        if (c.Method != Methods.Get) throw new Refusal(HttpStatusCode.BadRequest, "the licence is not valid");
        return new LicenseData { Mode = LicenseMode.Undefined, LicenseStatus = new LicenseStatus { Status = PossibleLicenseStatuses.Expired, Description = "no licence is installed" } };
    }

    // ---- StatisticsMan
    public Statistic StatisticsMan_GetStatistics(Call c) => new()
    {
        GPOs = Block(RegisteredObject.TypesGPO), Containers = Block(RegisteredObject.TypesContainer), IntuneProfiles = Block(RegisteredObject.TypesIntuneProfile),
    };

    private StatisticBlock Block(RegisteredObject.AvailableTypes[] types)
    {
        var items = _store.Seen.Where(i => types.Contains(i.Ro.ObjectType)).Select(i => i.Ro).ToList();
        int Approval(WorkflowApprovalStatus s) => items.Count(o => o.ObjectStatus.ApprovalStatus == s);
        var weekAgo = DateTime.UtcNow.AddDays(-7);
        return new StatisticBlock
        {
            Total = items.Count, Delegated = items.Count(o => o.Delegations.Length > 0),
            CheckedOut = items.Count(o => o.ObjectStatus.EditStatus is WorkflowEditStatus.CheckedOut or WorkflowEditStatus.Editing),
            WaitingForApproval = Approval(WorkflowApprovalStatus.WaitingApproval), Approved = Approval(WorkflowApprovalStatus.Approved),
            Rejected = Approval(WorkflowApprovalStatus.Rejected), Deployed = Approval(WorkflowApprovalStatus.Deployed),
            ScheduledToDeploy = Approval(WorkflowApprovalStatus.ScheduledForDeployment), OverdueForApproval = Approval(WorkflowApprovalStatus.OverdueForApproval),
            WaitingForDeployment = items.Count(o => o.ObjectStatus.EditStatus == WorkflowEditStatus.AwaitingDeployed),
            ChangedLastWeek = items.Count(o => o.LastUpdated != o.Created && DateTime.Parse(o.LastUpdated).ToUniversalTime() > weekAgo),
        };
    }

    public Notification[] StatisticsMan_GetNotifications(Call c)
    {
        var list = new List<Notification> { new() { Level = Notification.LevelKind.Warning, Text = "No valid licence is installed." } };
        if (_store.AddedDomains.Count == 0)
            list.Add(new() { Level = Notification.LevelKind.Info, Text = "No domain is added yet." });
        return list.ToArray();
    }

    public DataCounter StatisticsMan_GetRequestStatistic(Call c) => new() { Total = _store.Request(c["requestId"]).Count };
}
