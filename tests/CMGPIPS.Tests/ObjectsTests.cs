using BriteLix.Interfaces;
using Xunit;

namespace CMGPIPS.Tests;

public class ObjectListsTests : StandInTest
{
    [Fact]
    public void ListsTheObjectsOfAddedDomainsAndRegisteredTenants()
    {
        // Names joins the returned names with commas, so each check pins both which objects come
        // back and their order.
        string Names(string cmdlet) => string.Join(",", Run<RegisteredObject>(cmdlet).Select(o => o.Name));
        // No domain is added yet, so Store.Visible hides every GPO.
        Assert.Equal("", Names("Get-CMGPO"));
        Run($"Add-CMDomain -Domain {Corp}; Set-CMIntuneSettings -TenantId {Tenant} -PrimaryDomain {Corp} -AppId a -SecretId s -SecretValue v");
        Assert.Equal("Default Domain Policy,Workstation Baseline", Names("Get-CMGPO"));
        // -CountOnly returns a DataCounter whose Total matches the two GPOs listed.
        Assert.Equal(2, Run<DataCounter>("Get-CMGPO -CountOnly").Single().Total);
        Assert.Equal("Default-First-Site-Name,corp.example.com,Workstations", Names("Get-CMContainer"));
        Assert.Equal("Edge Baseline,iOS Restrictions", Names("Get-CMIntuneEntities"));
        // The first container listed is the site, and RuleTests shows a site gets permSOMLink
        // alone. Store.Objects fills in applicable permissions for each object it returns.
        Assert.Equal(new[] { GPOPermissions.permSOMLink }, Run<RegisteredObject>("Get-CMContainer").First().ApplicablePermissions);

        Run($"Register-CMGPO -GPODistinguishedName '{Baseline}'; Grant-CMRole -UserLogin 'CORP\\admin' -Role Editor -ItemDistinguishedName '{Baseline}'");
        Run($"Register-CMContainer -ContainerDistinguishedName '{Workstations}'; Grant-CMRole -UserLogin 'CORP\\admin' -Role Approver -ItemDistinguishedName '{Workstations}'");
        // Workstations keeps its approver role after it is unregistered, so it leaves
        // Get-CMControlled but stays in the stored and delegated lists below.
        Run($"Unregister-CMContainer -ContainerDistinguishedName '{Workstations}'");
        // $null = discards the DN that New-CMAdministrativeContainer writes.
        Run("$null = New-CMAdministrativeContainer -Name Servers");
        // Only the registered GPO and the new administrative container are controlled now.
        Assert.Equal("Workstation Baseline,Servers", Names("Get-CMControlled"));
        Assert.Equal("Workstations,Workstation Baseline", Names("Get-CMStored"));
        Assert.Equal("Servers", Names("Get-CMAdministrativeContainer"));
        // An editor role on Baseline counts as delegated to edit, and no GPO holds an approver
        // role.
        Assert.Equal("Workstation Baseline", Names("Get-CMDelegated -GPO -ToEdit"));
        Assert.Equal("", Names("Get-CMDelegated -GPO -ToApprove"));
        // Workstations is found through its approver role even though it is no longer controlled.
        Assert.Equal("Workstations", Names("Get-CMDelegated -Container"));
        Assert.Equal("Workstations,Workstation Baseline", Names("Get-CMDelegated -All"));
        Assert.Equal(2, Run<DataCounter>("Get-CMDelegated -All -CountOnly").Single().Total);
        Assert.Equal("Workstation Baseline", Names($"Get-CMObject -DistinguishedName '{Baseline}'"));
        // Store.Find refuses a DN that no visible object has, with the text "no object".
        Assert.Contains("no object", Fails("Get-CMObject -DistinguishedName 'CN=nothing,DC=corp,DC=example,DC=com'"));
    }
}

public class ControlTests : StandInTest
{
    [Fact]
    public void TakesAndReleasesControlOneByOneSeveralAndByForce()
    {
        Run($"Add-CMDomain -Domain {Corp}; Set-CMIntuneSettings -TenantId {Tenant} -PrimaryDomain {Corp} -AppId a -SecretId s -SecretValue v");
        Run($"Register-CMGPO -GPODistinguishedName '{DefaultPolicy}'; Register-CMContainer -ContainerDistinguishedName '{Workstations}'; Register-CMIntuneEntity -DistinguishedName '{EdgeProfile}'");
        // Register-CMObjects takes objects of different kinds at once. Together with the three
        // registered above, that makes five controlled objects.
        Run($"Register-CMObjects -DistinguishedNames '{Baseline}','DC=corp,DC=example,DC=com'");
        Assert.Equal(5, Run<RegisteredObject>("Get-CMControlled").Length);
        // A kind-specific cmdlet refuses an object of another kind.
        Assert.Contains("is a GPO", Fails($"Register-CMContainer -ContainerDistinguishedName '{Baseline}'"));

        var states = Run<RegisteredObjectCurrentState>($"Get-CMObjectsStates -DistinguishedNames '{DefaultPolicy}','{Workstations}'");
        // The states come back in the order the DNs were asked for.
        Assert.Equal(new[] { DefaultPolicy, Workstations }, states.Select(s => s.DistinguishedName));
        Assert.All(states, s => Assert.Equal(RegisteredObject.State.Controlled, s.ObjectState));

        Run($"Edit-CMContainer -Action CheckOut -DistinguishedName '{Workstations}'; Edit-CMGPO -Action CheckOut -DistinguishedName '{Baseline}'");
        // A checked-out object can't be unregistered without -Force, whether through the container
        // cmdlet or the generic one.
        Assert.Contains("is checked out", Fails($"Unregister-CMContainer -ContainerDistinguishedName '{Workstations}'"));
        Assert.Contains("is checked out", Fails($"Unregister-CMObjects -DistinguishedNames '{Baseline}'"));
        Run($"Unregister-CMContainer -ContainerDistinguishedName '{Workstations}' -Force; Unregister-CMObjects -DistinguishedNames '{Baseline}' -Force");
        Run($"Unregister-CMGPO -GPODistinguishedName '{DefaultPolicy}'; Unregister-CMIntuneEntity -DistinguishedName '{EdgeProfile}'");
        // Only the domain object is left, since it was registered above and never released.
        Assert.Equal("corp.example.com", Run<RegisteredObject>("Get-CMControlled").Single().Name);
    }
}

public class GPOLifecycleTests : StandInTest
{
    [Fact]
    public void CreatesRenamesRemovesAndRestoresAGPO()
    {
        // A GPO can't be created in a domain that has not been added.
        Assert.Contains("is not added", Fails($"New-CMGPO -DisplayName 'Too early' -DomainFQDN {Corp}"));
        Run($"Add-CMDomain -Domain {Corp}");
        // -Checkout leaves the new GPO controlled and checked out, so the check-in below is
        // allowed.
        var gpo = Run<RegisteredObject>($"New-CMGPO -DisplayName 'Printers' -DomainFQDN {Corp} -TemplateGPOPath '{Baseline}' -Checkout").Single();
        Assert.Equal((RegisteredObject.State.Controlled, WorkflowEditStatus.CheckedOut), (gpo.ObjectState, gpo.ObjectStatus.EditStatus));
        // Run without a type argument returns the raw output, and its count is two here.
        Assert.Equal(2, Run($"Get-CMContainment -DistinguishedName '{gpo.DistinguishedName}'").Count);
        Run($"Edit-CMGPO -Action CheckIn -DistinguishedName '{gpo.DistinguishedName}' -VersionMajor 1 -VersionMinor 1");

        Run($"Rename-CMObject -DistinguishedName '{gpo.DistinguishedName}' -NewName 'Office printers'");
        Run($"Register-CMContainer -ContainerDistinguishedName '{Workstations}'");
        // Braces are doubled because this is an interpolated C# string, so PowerShell receives one
        // hashtable literal describing the link.
        Run($"Edit-CMContainer -Action SetLinks -DistinguishedName '{Workstations}' -Links @([pscustomobject]@{{TargetDistinguishedName='{gpo.DistinguishedName}';Enabled=$true;Enforced=$false}})");
        // Removing the GPO takes its link off Workstations and lists the GPO among removed GPOs
        // under its new name.
        Run($"Remove-CMGPO -GPODistinguishedName '{gpo.DistinguishedName}'");
        Assert.Equal("Office printers", Run<RegisteredObject>("Get-CMRemovedGPOs").Single().Name);
        Assert.Empty(Run<RegisteredObject>($"Get-CMObject -DistinguishedName '{Workstations}'").Single().Links);

        // -WithLinks puts the removed link back on Workstations.
        Run($"Restore-CMDeletedGPO -DistinguishedName '{gpo.DistinguishedName}' -WithLinks");
        Assert.Empty(Run("Get-CMRemovedGPOs"));
        Assert.Equal(new[] { gpo.DistinguishedName }, Run<RegisteredObject>($"Get-CMObject -DistinguishedName '{Workstations}'").Single().Links);
        // Without -WithLinks the restored GPO comes back unlinked.
        Run($"Remove-CMGPO -GPODistinguishedName '{gpo.DistinguishedName}'; Restore-CMDeletedGPO -DistinguishedName '{gpo.DistinguishedName}'");
        Assert.Empty(Run<RegisteredObject>($"Get-CMObject -DistinguishedName '{Workstations}'").Single().Links);
        // Restoring a GPO that is not removed is refused.
        Assert.Contains("is not removed", Fails($"Restore-CMDeletedGPO -DistinguishedName '{gpo.DistinguishedName}'"));
    }
}

public class AdministrativeContainerTests : StandInTest
{
    [Fact]
    public void CreatesFillsAndRemovesAContainerPushingItsDelegations()
    {
        Run($"Add-CMDomain -Domain {Corp}");
        var dn = Run<string>("New-CMAdministrativeContainer -Name Servers -Description 'All servers'").Single();
        // The DN is built from the name under a fixed CMGPI path, not under any domain.
        Assert.Equal("CN=Servers,CN=AdministrativeContainers,CN=CMGPI", dn);
        Run($"Set-CMAdministrativeContainer -DistinguishedName '{dn}' -Name 'Member servers' -Description 'Servers of the domain'");
        var container = Run<RegisteredObject>("Get-CMAdministrativeContainer").Single();
        // The description is returned as SystemComment.
        Assert.Equal(("Member servers", "Servers of the domain"), (container.Name, container.SystemComment));

        Run($"Set-CMAdministrativeContainerMembers -DistinguishedName '{dn}' -Members '{Baseline}','{Workstations}'");
        // The second call replaces the member list instead of adding to it, so only Baseline
        // remains.
        Run($"Set-CMAdministrativeContainerMembers -DistinguishedName '{dn}' -Members '{Baseline}'");
        Assert.Equal(new[] { Baseline }, Run<string>($"Get-CMAdministrativeContainerMembers -DistinguishedName '{dn}'"));
        Run($"Grant-CMRole -UserLogin 'CORP\\editor' -Role Editor -ItemDistinguishedName '{dn}'");
        // -PushDelegations carries the container's roles over to its members, so Baseline keeps
        // the editor role after the container is gone.
        Run($"Remove-CMAdministrativeContainer -DistinguishedName '{dn}' -PushDelegations");
        Assert.Empty(Run("Get-CMAdministrativeContainer"));
        Assert.Equal("CORP\\editor", Run<UserRole>($"Get-CMAssociatedUsers -ItemDistinguishedName '{Baseline}'").Single().Login);
    }
}

public class ObjectRolesTests : StandInTest
{
    [Fact]
    public void GrantsRevokesAndSetsRolesOnObjectsAndFindsCollisions()
    {
        Run($"Add-CMDomain -Domain {Corp}");
        Run($"Grant-CMRole -UserLogin 'CORP\\editor' -Role Editor -ItemDistinguishedName '{Baseline}'");
        Run($"Grant-CMRole -UserLogin 'CORP\\admin' -Role Approver -ItemDistinguishedName '{Baseline}'");
        // Get-CMAssociatedUsers returns the roles in the order they were granted.
        Assert.Equal(new[] { "CORP\\editor Editor", "CORP\\admin Approver" }, Run<UserRole>($"Get-CMAssociatedUsers -ItemDistinguishedName '{Baseline}'").Select(r => $"{r.Login} {r.Role}"));
        Run($"Revoke-CMRole -UserLogin 'CORP\\editor' -Role Editor -ItemDistinguishedName '{Baseline}'");
        Assert.Equal("CORP\\admin", Run<UserRole>($"Get-CMAssociatedUsers -ItemDistinguishedName '{Baseline}'").Single().Login);
        // Revoking a role that the user no longer holds is refused.
        Assert.Contains("holds no role", Fails($"Revoke-CMRole -UserLogin 'CORP\\editor' -Role Editor -ItemDistinguishedName '{Baseline}'"));

        var file = Path.GetTempFileName();
        // In this verbatim interpolated string, doubled braces and doubled quotes each yield one,
        // so the file holds plain JSON. Its double backslash is JSON's escape for a single
        // backslash in each login.
        File.WriteAllText(file, $@"[{{""DistinguishedName"":""{Baseline}"",""Delegations"":[{{""Login"":""CORP\\editor"",""Role"":""Approver"",""Provider"":0}}]}},
            {{""DistinguishedName"":""{Workstations}"",""Delegations"":[{{""Login"":""CORP\\editor"",""Role"":""Approver"",""Provider"":0}},{{""Login"":""CORP\\admin"",""Role"":""Editor"",""Provider"":0}}]}}]");
        Run($"Set-Location '{Path.GetDirectoryName(file)}'; Set-CMRoles -DelegationsPath '{Path.GetFileName(file)}'");
        // The file replaces Baseline's roles: the earlier approver role of CORP\admin gives way to
        // the single approver role of CORP\editor that the file lists.
        Assert.Equal("Approver", Run<UserRole>($"Get-CMAssociatedUsers -ItemDistinguishedName '{Baseline}'").Single().Role);
        // Workstations gets both roles from the file.
        Assert.Equal(2, Run($"Get-CMAssociatedUsers -ItemDistinguishedName '{Workstations}'").Count);
        // The collision returned is the CORP\admin entry, the one delegation that Workstations has
        // and Baseline lacks.
        Assert.Equal("CORP\\admin", Run<UserRole>($"Get-CMCollisions -ContainerDistinguishedName '{Baseline}' -ObjectDistinguishedName '{Workstations}'").Single().Login);
    }
}

public class UsersTests : StandInTest
{
    [Fact]
    public void GrantsAndRevokesSystemRolesAndReadsUserContexts()
    {
        // Roles joins the system roles of one user context with commas.
        string Roles(string login) => string.Join(",", Run<UserContext>($"Get-CMUserContext -UserLogin '{login}'").Single().Roles);
        Run("Grant-CMRole -UserLogin 'CORP\\editor' -Role Auditor");
        // CORP\editor already holds Editor before the grant, so adding Auditor gives both roles in
        // that order.
        Assert.Equal("Editor,Auditor", Roles("CORP\\editor"));
        Run("Revoke-CMRole -UserLogin 'CORP\\editor' -Role Editor");
        Assert.Equal("Auditor", Roles("CORP\\editor"));
        // Role names are checked, and an unknown name is refused.
        Assert.Contains("Boss is not a role", Fails("Grant-CMRole -UserLogin 'CORP\\editor' -Role Boss"));

        // Without -UserLogin the context returned is CORP\admin's.
        Assert.Equal("CORP\\admin", Run<UserContext>("Get-CMUserContext").Single().Name);
        Assert.Equal(BriteLix.Tools.AuthenticationProvider.AzureAD, Run<UserContext>("Get-CMUserContext -UserLogin 'auditor@corp.example.com' -Provider AzureAD").Single().Provider);
        // A user is looked up by login together with provider: the same login under
        // ActiveDirectory finds no one.
        Assert.Contains("no user", Fails("Get-CMUserContext -UserLogin 'auditor@corp.example.com' -Provider ActiveDirectory"));
        Assert.Equal(3, Run<UserContext>("Get-CMAllUserContexts").Length);
        // -CountOnly gives the same total as the full list of three user contexts.
        Assert.Equal(3, Run<DataCounter>("Get-CMAllUserContexts -CountOnly").Single().Total);
        Assert.Equal(File.ReadAllBytes(Path.Combine(StandInDir, "sample-photo.png")), Run<byte[]>("Get-CMUserPhoto -UserLogin 'CORP\\admin'").Single());
        // A user without a photo is refused.
        Assert.Contains("has no photo", Fails("Get-CMUserPhoto -UserLogin 'CORP\\editor'"));
    }
}

public class SystemDelegationsTests : StandInTest
{
    [Fact]
    public void ReadsAndReplacesSystemDelegations()
    {
        Run($"Add-CMDomain -Domain {Corp}");
        // Before any change, DefaultPolicy has the two delegations from the directory file.
        Assert.Equal(2, Run<SystemDelegation>($"Get-CMSystemDelegations -DistinguishedName '{DefaultPolicy}'").Length);
        // The entries mix a PSCustomObject with typed values and a hashtable whose values are all
        // strings, including a number given as text for the permission.
        Run($"Set-CMSystemDelegations -DistinguishedName '{DefaultPolicy}' -Delegations @(" +
            "[pscustomobject]@{Login='CORP\\Helpdesk';Permission='permGPORead';IsInherited=$false;IsDenied=$false;Inheritable=$true}, " +
            "@{Login='CORP\\Ops';Permission='65793';IsInherited='false';IsDenied='true';Inheritable='true'})");
        var delegations = Run<SystemDelegation>($"Get-CMSystemDelegations -DistinguishedName '{DefaultPolicy}'");
        // The string values are converted: the test expects "65793" to read back as permGPOEdit
        // and "true" to read back as a denied entry.
        Assert.Equal(new[] { ("CORP\\Helpdesk", GPOPermissions.permGPORead, false), ("CORP\\Ops", GPOPermissions.permGPOEdit, true) },
            delegations.Select(d => (d.Login, d.Permission, d.IsDenied)));
    }
}
