using System.Management.Automation;
using BriteLix.Interfaces;
using Xunit;

namespace CMGPIPS.Tests;

/// <summary>The module as PowerShell imports it, before and while it talks to a server.</summary>
public class ModuleTests : StandInTest
{
    /// <summary>
    /// Passing connect: false lets each test here call Connect-CMServer itself, so the first test
    /// can check what happens when no connection is stored.
    /// </summary>
    public ModuleTests() : base(connect: false) { }

    [Fact]
    public void ImportsAllCmdletsAndRefusesToRunBeforeConnecting()
    {
        // 86 is the count of commands that PowerShell reports for the imported module, so this
        // number must change whenever a cmdlet is added or removed.
        Assert.Equal(86, Run<int>("(Get-Command -Module CMGPIPS).Count").Single());
        Run($"$c = Connect-CMServer -Server localhost -Port {Port} -UseBackend");
        // Connection is a static property, so SetValue is given null as the target. Clearing it
        // makes the session look as if it never connected, while $c still holds the connection
        // returned above.
        typeof(ConnectServer).GetProperty(nameof(ConnectServer.Connection)).SetValue(null, null);   // a session that never connected
        // With no stored connection and none passed in, the cmdlet fails with the standard
        // InvalidOperationException text.
        Assert.Contains("not valid due to the current state", Fails("Get-CMDomain"));
        Run($"Add-CMDomain -Domain {Corp} -Connection $c");   // unless it is given a connection
        // The domain added through $c reads back through $c, so an explicit connection works even
        // while the static one is empty.
        Assert.Equal(Corp, Run<DomainDescription>("Get-CMDomain -Connection $c").Single().FQDN);
    }

    [Fact]
    public void ConnectToAPortWhereNothingListensFails()
    {
        // FreePort supplies a port where nothing listens, so the socket's refusal text reaches the
        // caller through the cmdlet's error.
        Assert.Contains("Connection refused", Fails($"Connect-CMServer -Server localhost -Port {FreePort()} -UseBackend"));
    }

    [Fact]
    public void ConnectsOnTheBackendAndFrontendPathsAndWithoutAuthenticationGetsTheServersRefusal()
    {
        // This backend connection uses ActiveDirectory authentication and adds Corp first, so the
        // domain already exists on the shared server when the frontend connection reads it.
        Run($"$null = Connect-CMServer -Server localhost -Port {Port} -UseBackend -AuthSource ActiveDirectory; Add-CMDomain -Domain {Corp}");
        // Without -UseBackend the module connects on the frontend path, and it still sees Corp
        // because both paths reach the same server state.
        Run($"$null = Connect-CMServer -Server localhost -Port {Port}");
        Assert.Equal(Corp, Run<DomainDescription>("Get-CMDomain").Single().FQDN);
        // -SkipAuthentication connects without logging in, so the refusal comes from the server as
        // a not-authenticated reply, not from the module.
        Run($"$null = Connect-CMServer -Server localhost -Port {Port} -UseBackend -SkipAuthentication");
        Assert.Contains("not authenticated", Fails("Get-CMDomain"));
    }
}

public class DomainsTests : StandInTest
{
    [Fact]
    public void AddsListsAndRemovesDomainsAndPicksTheirDCs()
    {
        Run($"Add-CMDomain -Domain {Corp}; Add-CMDomain -Domain {Branch}");
        // Domains come back in the order they were added, which matches the Store's AddedDomains
        // list.
        Assert.Equal(new[] { Corp, Branch }, Run<DomainDescription>("Get-CMDomain").Select(d => d.FQDN));
        Run($"Remove-CMDomain -Domain {Branch}");
        Assert.Equal(new[] { Corp }, Run<DomainDescription>("Get-CMDomain").Select(d => d.FQDN));
        // Store.Domain gives a NotFound refusal with this text for any FQDN that the directory
        // file lacks.
        Assert.Contains("nowhere.example.com is not in the directory", Fails("Add-CMDomain -Domain nowhere.example.com"));

        // Corp's two DCs come from the directory file, and the first one is used until
        // Set-CMDomainDC picks another.
        Assert.Equal(new[] { "dc1.corp.example.com", "dc2.corp.example.com" }, Run<DCDescription>($"Get-CMAvailableDCs -Domain {Corp}").Select(d => d.FQDN));
        Assert.Equal("dc1.corp.example.com", Run<string>($"Get-CMDomainDC -Domain {Corp}").Single());
        Run($"Set-CMDomainDC -Domain {Corp} -DC dc2.corp.example.com");
        Assert.Equal("dc2.corp.example.com", Run<string>($"Get-CMDomainDC -Domain {Corp}").Single());
        // A DC of the branch domain is refused for Corp, so each domain accepts only its own
        // controllers.
        Assert.Contains("not a domain controller", Fails($"Set-CMDomainDC -Domain {Corp} -DC dc1.branch.corp.example.com"));
        Assert.Equal("Windows 11", Run<WMIFilter>($"Get-CMWMIFilters -Domain {Corp}").Single().Name);
    }
}

public class SettingsTests : StandInTest
{
    [Fact]
    public void SetsAndReadsSettingsSmtpSsoAndIntuneRegistrations()
    {
        // A setting can be set alone with -Name and -Value, or in bulk from hashtables and
        // PSCustomObjects that carry Id and Value.
        Run("Set-CMSettings -Name FrontendBaseURI -Value https://cmgpi.example");
        Run("Set-CMSettings -Settings @(@{Id='RetentionDays';Value='30'}, [pscustomobject]@{Id='Theme';Value='dark'})");
        // Piping the three names through Get-CMSettings returns their values in the order of the
        // names.
        Assert.Equal(new[] { "https://cmgpi.example", "30", "dark" }, Run<string>("'FrontendBaseURI','RetentionDays','Theme' | % { Get-CMSettings -Name $_ }"));

        var smtp = Path.GetTempFileName();
        File.WriteAllText(smtp, "{\"Server\":\"smtp.example.com\",\"Port\":\"25\",\"FromAddress\":\"cmgpi@example.com\",\"UseSSL\":true}");
        // Set-Location followed by a bare file name makes the cmdlets resolve a relative path from
        // the PowerShell location.
        Run($"Set-Location '{Path.GetDirectoryName(smtp)}'; Set-CMSMTPSettings -SMTPSettingsPath '{Path.GetFileName(smtp)}'; Test-CMSMTPSettings -SMTPSettingsPath '{Path.GetFileName(smtp)}'");
        Assert.Equal("smtp.example.com", Run<SMTPSettings>("Get-CMSMTPSettings").Single().Server);
        // With an empty Server the test call fails validation; this call gives the full path, so
        // no Set-Location is needed.
        File.WriteAllText(smtp, "{\"Server\":\"\",\"FromAddress\":\"cmgpi@example.com\"}");
        Assert.Contains("SMTP server and the from address must be set", Fails($"Test-CMSMTPSettings -SMTPSettingsPath '{smtp}'"));

        Run("Set-CMSSOSettings -TenantId sso-tenant -AppId sso-app -SecretId id -SecretValue value");
        Assert.Equal("sso-app", Run<AppRegistrationMaterial>("Get-CMSSOSettings").Single().AppId);

        // A registration made here is what Store.Visible checks before it shows the tenant's
        // Intune objects.
        Run($"Set-CMIntuneSettings -TenantId {Tenant} -PrimaryDomain {Corp} -AppId app -SecretId id -SecretValue value");
        Assert.Equal(Corp, Run<AppRegistrationMaterial>($"Get-CMIntuneSettings -TenantId {Tenant}").Single().PrimaryDomain);
        Assert.Equal(new[] { Tenant }, Run<string>("Get-CMIntuneSettings -All"));
        Run($"Test-CMAzureAppRegistration -TenantId {Tenant} -AppId app -SecretId id -SecretValue value");
        // The app registration test passes only for a tenant that is in the directory file.
        Assert.Contains("not in the directory", Fails("Test-CMAzureAppRegistration -TenantId other -AppId app -SecretId id -SecretValue value"));
        // -Disable drops the registration, so -All comes back empty.
        Run($"Set-CMIntuneSettings -TenantId {Tenant} -Disable");
        Assert.Empty(Run("Get-CMIntuneSettings -All"));
    }

    [Fact]
    public void TestsTheSetupAndReadsTheLogs()
    {
        // Test-CMSetup answers with the strings "false" and "true", not Booleans: false before any
        // domain is added and true once Corp is.
        Assert.Equal("false", Run<string>("Test-CMSetup").Single());
        Run($"Add-CMDomain -Domain {Corp}");
        Assert.Equal("true", Run<string>("Test-CMSetup").Single());
        // Get-CMLogs returns bytes. Each request is logged as method, path and status, as the POST
        // that added Corp shows.
        var log = System.Text.Encoding.UTF8.GetString(Run<byte[]>("Get-CMLogs").Single());
        Assert.Contains("POST /CMGPI/DomainsMan/Domains 200", log);
    }
}

public class LicenceTests : StandInTest
{
    [Fact]
    public void NoLicenceIsInstalledAndAnyFileIsRefused()
    {
        // With no licence installed the server reports mode Undefined and status Expired.
        var licence = Run<LicenseData>("Get-CMLicense").Single();
        Assert.Equal(LicenseMode.Undefined, licence.Mode);
        Assert.Equal(PossibleLicenseStatuses.Expired, licence.LicenseStatus.Status);
        var file = Path.GetTempFileName();
        // This arbitrary text is refused with the licence message.
        File.WriteAllText(file, "CUSTOMER=Example;KEY=0000");
        Assert.Contains("licence is not valid", Fails($"Use-CMLicense -LicenseFilePath '{file}'"));
    }
}

public class StatisticsTests : StandInTest
{
    [Fact]
    public void CountsObjectsBannersAndRequests()
    {
        // Two banners show before any domain is added, and adding Corp leaves a single warning.
        Assert.Equal(2, Run<Notification>("Get-CMBanners").Length);
        Run($"Add-CMDomain -Domain {Corp}");
        Assert.Equal(Notification.LevelKind.Warning, Run<Notification>("Get-CMBanners").Single().Level);
        Run($"Register-CMGPO -GPODistinguishedName '{Baseline}'; Grant-CMRole -UserLogin 'CORP\\editor' -Role Editor -ItemDistinguishedName '{Baseline}'");
        var statistic = Run<Statistic>("Get-CMStatistics").Single();
        // Corp has two GPOs. Registering Baseline and granting a role on it makes it the only one
        // that is delegated and changed in the last week.
        Assert.Equal((2, 1, 1), (statistic.GPOs.Total, statistic.GPOs.Delegated, statistic.GPOs.ChangedLastWeek));
        // The three containers are the site, the domain and the OU that ObjectsTests lists through
        // Get-CMContainer.
        Assert.Equal(3, statistic.Containers.Total);
        Assert.Equal(0, statistic.IntuneProfiles.Total);
        // Out-Null drops the count, and the request ID that ObjectsRetriever.LastRequestID holds
        // is then read back. Store.NewRequest keeps each request's count beside its result, and
        // that count gives Total.
        var counter = Run<DataCounter>("Get-CMContainer -CountOnly | Out-Null; Get-CMRequestStatistics -RequestID ([CMGPIPS.Objects.ObjectsRetriever]::LastRequestID)").Single();
        Assert.Equal(3, counter.Total);
    }
}

public class IntuneDirectoryTests : StandInTest
{
    [Fact]
    public void ListsTagsGroupsAndFiltersOfARegisteredTenantAndKeepsDeviceManagementData()
    {
        // Tags come from a registered tenant only, so the list is empty before
        // Set-CMIntuneSettings.
        Assert.Empty(Run("Get-CMAvailableTags"));
        Run($"Set-CMIntuneSettings -TenantId {Tenant} -PrimaryDomain {Corp} -AppId app -SecretId id -SecretValue value");
        Assert.Equal(new[] { "Default", "Finance" }, Run<IntuneTag>("Get-CMAvailableTags").Select(t => t.DisplayName));
        // The lower-case search "sales" matches both capitalised group names.
        Assert.Equal(new[] { "Sales Team", "Sales Managers" }, Run<AzureADGroup>("Get-CMAvailableAzureADGroups -Name sales").Select(g => g.DisplayName));
        Assert.Equal("Engineering", Run<AzureADGroup>("Get-CMAvailableAzureADGroups -Id 9c4b2a7e-1f6d-4e8a-b3c5-7d0e2f4a6b80").Single().DisplayName);
        // One filter comes back for the Edge profile's DN, and looking up a filter by Id gives its
        // platform.
        Assert.Equal("Corporate Windows devices", Run<AssignmentFilter>($"Get-CMAvailableAssignmentFilters -DistinguishedName '{EdgeProfile}'").Single().DisplayName);
        Assert.Equal(IntunePlatformType.IOS, Run<AssignmentFilter>("Get-CMAvailableAssignmentFilters -Id f2b3c4d5-e6f7-4a81-9b0c-1d2e3f4a5b62").Single().PlatformType);
        // A POST stores the body for this action path, and a GET of the same path returns it.
        // Store.DeviceManagement is a case-insensitive map of strings.
        Run("Invoke-CMDeviceManagement -Action 'deviceManagement/managedDevices/1/syncDevice' -Method POST -Data '{\"sync\":true}'");
        Assert.Equal("{\"sync\":true}", Run<string>("Invoke-CMDeviceManagement -Action 'deviceManagement/managedDevices/1/syncDevice'").Single());
    }
}
