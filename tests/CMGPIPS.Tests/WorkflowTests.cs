using System.Management.Automation;
using BriteLix.Interfaces;
using Xunit;

namespace CMGPIPS.Tests;

/// <summary>Tests that start with the corp domain added and the tenant registered.</summary>
public abstract class WorkflowTest : StandInTest
{
    /// <summary>
    /// Runs after the base constructor has connected, so every derived test starts with the domain
    /// added and the tenant settings stored.
    /// </summary>
    protected WorkflowTest() =>
        Run($"Add-CMDomain -Domain {Corp}; Set-CMIntuneSettings -TenantId {Tenant} -PrimaryDomain {Corp} -AppId a -SecretId s -SecretValue v");

    /// <summary>
    /// Single throws unless Get-CMObject returns exactly one object, so a DN that is not registered
    /// fails here.
    /// </summary>
    protected Status StatusOf(string dn) => Run<RegisteredObject>($"Get-CMObject -DistinguishedName '{dn}'").Single().ObjectStatus;

    /// <summary>
    /// Only builds a command line. The DN is wrapped in single quotes and more is appended as is,
    /// so it must already be valid PowerShell. For example, Edit("Edit-CMGPO", "CheckOut",
    /// Baseline) gives Edit-CMGPO -Action CheckOut -DistinguishedName 'Baseline DN' followed by a
    /// trailing space.
    /// </summary>
    protected string Edit(string cmdlet, string action, string dn, string more = "") => $"{cmdlet} -Action {action} -DistinguishedName '{dn}' {more}";

    /// <summary>Moves the home page setting into the Edge profile with that URL.</summary>
    protected void MoveHomePage(string url) =>
        Run("$m = Find-CMSettingsCatalogSetting -Scope Computer -PolicyPath 'Windows Components/Microsoft Edge' -PolicySettingName 'Configure the home page URL'; " +
            $"Set-CMSettingsInSettingsCatalog -Settings (New-CMSettingInSettingsCatalog -SettingsCatalogDistinguishedName '{EdgeProfile}' -IntuneSettingId $m.Id -Data ([pscustomobject]@{{url='{url}'}}))");
}

public class GPOEditingTests : WorkflowTest
{
    [Fact]
    public void ChecksOutEditsAndChecksInAGPO()
    {
        Run($"Register-CMGPO -GPODistinguishedName '{Baseline}'");
        // Checking in before any check-out must fail.
        Assert.Contains("not checked out", Fails(Edit("Edit-CMGPO", "CheckIn", Baseline, "-VersionMajor 1 -VersionMinor 1")));
        Run(Edit("Edit-CMGPO", "CheckOut", Baseline));
        // StartEditing answers a UNC path under the editing share on localhost; only its prefix is
        // checked.
        Assert.StartsWith(@"\\localhost\CMGPI\Editing\", Run<string>(Edit("Edit-CMGPO", "StartEditing", Baseline)).Single());
        Assert.Equal(WorkflowEditStatus.Editing, StatusOf(Baseline).EditStatus);
        Run(Edit("Edit-CMGPO", "StopEditing", Baseline));
        var filter = "MSFT_SomFilter.ID=\"{7A0D2C4E-1B3F-4E5A-9C8D-2F6B1A3E5D70}\",Domain=\"corp.example.com\"";
        Run(Edit("Edit-CMGPO", "SetWMIFilter", Baseline, $"-WMIFilterPath '{filter}'"));
        Assert.Equal(filter, Run<string>(Edit("Edit-CMGPO", "GetWMIFilter", Baseline)).Single());
        // A filter path whose ID the directory does not know is refused with "no WMI filter".
        Assert.Contains("no WMI filter", Fails(Edit("Edit-CMGPO", "SetWMIFilter", Baseline, "-WMIFilterPath 'MSFT_SomFilter.ID=\"{0}\"'")));
        Run(Edit("Edit-CMGPO", "CheckIn", Baseline, "-VersionMajor 1 -VersionMinor 1"));
        // Checking in with major 1 and minor 1 moves the GPO to CheckedIn and WaitingApproval, and
        // its version becomes "1.1".
        Assert.Equal((WorkflowEditStatus.CheckedIn, WorkflowApprovalStatus.WaitingApproval), (StatusOf(Baseline).EditStatus, StatusOf(Baseline).ApprovalStatus));
        Assert.Equal("1.1", Run<RegisteredObject>($"Get-CMObject -DistinguishedName '{Baseline}'").Single().Version);

        // After an override check-out, a plain CheckOut is refused. CancelCheckOut then returns
        // the GPO to InProduction, and Restore puts it back into CheckedOut.
        Run(Edit("Edit-CMGPO", "CheckOutWithOverride", Baseline));
        Assert.Contains("not free to check out", Fails(Edit("Edit-CMGPO", "CheckOut", Baseline)));
        Run(Edit("Edit-CMGPO", "CancelCheckOut", Baseline));
        Assert.Equal(WorkflowEditStatus.InProduction, StatusOf(Baseline).EditStatus);
        Run(Edit("Edit-CMGPO", "Restore", Baseline));
        Assert.Equal(WorkflowEditStatus.CheckedOut, StatusOf(Baseline).EditStatus);
    }
}

public class ContainerEditingTests : WorkflowTest
{
    [Fact]
    public void SetsLinksAndInheritanceBlockingOfAContainer()
    {
        // A container that is not registered cannot be checked out.
        Assert.Contains("is not under control", Fails(Edit("Edit-CMContainer", "CheckOut", Workstations)));
        Run($"Register-CMContainer -ContainerDistinguishedName '{Workstations}'");
        Run(Edit("Edit-CMContainer", "CheckOut", Workstations));
        Run(Edit("Edit-CMContainer", "SetLinks", Workstations, $"-Links @([pscustomobject]@{{TargetDistinguishedName='{Baseline}';Enabled=$true;Enforced=$false}})"));
        // The GetLinks output is fed back through $l in the same script, so the second SetLinks
        // appends a link rather than replacing the first one.
        Run($"$l = {Edit("Edit-CMContainer", "GetLinks", Workstations)}; " +
            Edit("Edit-CMContainer", "SetLinks", Workstations, $"-Links (@($l) + [pscustomobject]@{{TargetDistinguishedName='{DefaultPolicy}';Enabled=$false;Enforced=$true}})"));
        var links = Run(Edit("Edit-CMContainer", "GetLinks", Workstations));
        // Links come back in the order they were set, each with its canonical name. The Enforced
        // flags follow that order: false for the baseline and true for the default policy.
        Assert.Equal(new[] { "corp.example.com/Workstation Baseline", "corp.example.com/Default Domain Policy" }, links.Select(l => l.Properties["CanonicalName"].Value));
        Assert.Equal(new object[] { false, true }, links.Select(l => l.Properties["Enforced"].Value));
        Run(Edit("Edit-CMContainer", "BlockGPOInheritance", Workstations));
        // Inheritance blocking is reported as the strings "true" and "false", not as booleans.
        Assert.Equal("true", Run<string>(Edit("Edit-CMContainer", "GetBlockGPOInheritance", Workstations)).Single());
        Run(Edit("Edit-CMContainer", "UnBlockGPOInheritance", Workstations));
        Assert.Equal("false", Run<string>(Edit("Edit-CMContainer", "GetBlockGPOInheritance", Workstations)).Single());
        Run(Edit("Edit-CMContainer", "CheckIn", Workstations, "-VersionMajor 2 -VersionMinor 0"));
        Assert.Equal(WorkflowEditStatus.CheckedIn, StatusOf(Workstations).EditStatus);
    }
}

public class IntuneEntityEditingTests : WorkflowTest
{
    [Fact]
    public void EditsTagsDescriptionAssignmentsAndTheEditorComment()
    {
        Run($"Register-CMIntuneEntity -DistinguishedName '{EdgeProfile}'");
        Run(Edit("Edit-CMEntity", "CheckOut", EdgeProfile));
        // The tags are passed as numbers 0 and 1, and GetTags answers them as strings.
        Run(Edit("Edit-CMEntity", "SetTags", EdgeProfile, "-NewTags 0,1"));
        Assert.Equal(new[] { "0", "1" }, Run<string>(Edit("Edit-CMEntity", "GetTags", EdgeProfile)));
        Run($"Set-CMEntityDescription -DistinguishedName '{EdgeProfile}' -Description 'Edge for every device'");
        Assert.Equal("Edge for every device", Run<string>($"Get-CMEntityDescription -DistinguishedName '{EdgeProfile}'").Single());
        Run($"Set-CMEntityAssignments -DistinguishedName '{EdgeProfile}' -Assignments @(" +
            "[pscustomobject]@{AssignmentType='Inclusion';AzureADGroupID='3a1f6c2e-8d4b-4f7a-9e0c-5b2d1a6f8c30';FilteringType='None'}, " +
            "[pscustomobject]@{AssignmentType='Exclusion';AzureADGroupID='9c4b2a7e-1f6d-4e8a-b3c5-7d0e2f4a6b80';FilteringType='Include';FilterID='e1a2b3c4-d5e6-4f70-8a9b-0c1d2e3f4a51'}, " +
            "[pscustomobject]@{AssignmentType='AllDevices';FilteringType='None'})");
        var assignments = Run<AssignmentsContainer>($"Get-CMEntityAssignments -DistinguishedName '{EdgeProfile}'").Single();
        // Included is 2 because the AllDevices entry is counted with the single Inclusion.
        // Excluded is 1, and all three assignments are returned.
        Assert.Equal((2, 1, 3), (assignments.Included, assignments.Excluded, assignments.Assignments.Length));
        // Registering the GPO succeeds; the description cmdlet then refuses it as not being an
        // Intune entity.
        Assert.Contains("is not an Intune entity", Fails($"Register-CMGPO -GPODistinguishedName '{Baseline}'; Get-CMEntityDescription -DistinguishedName '{Baseline}'"));

        // The editor comment is set while the profile is checked out, and the next check-in stores
        // it on its history entry, the last one Get-CMHistory returns.
        Run($"Set-CMEditorComment -DistinguishedName '{EdgeProfile}' -Comment 'Block InPrivate' -Severity High -ChangeTicketNumber CHG-42");
        Run(Edit("Edit-CMEntity", "CheckIn", EdgeProfile, "-VersionMajor 1 -VersionMinor 1"));
        var entry = Run<HistoryEntry>($"Get-CMHistory -DistinguishedName '{EdgeProfile}'").Last();
        Assert.Equal(("1.1", "Block InPrivate", "High", "CHG-42"), (entry.Version, entry.EditorComment, entry.Severity, entry.ChangeTicketNumber));
    }
}

public class ApprovalTests : WorkflowTest
{
    [Fact]
    public void ApprovesRejectsAndDeploysNowOrOnAPlan()
    {
        // Chains a check-out and a check-in in one script, with the minor version taken from the
        // argument.
        void CheckIn(string version) => Run(Edit("Edit-CMGPO", "CheckOut", Baseline) + "; " + Edit("Edit-CMGPO", "CheckIn", Baseline, $"-VersionMajor 1 -VersionMinor {version}"));
        Run($"Register-CMGPO -GPODistinguishedName '{Baseline}'");
        // Approval is refused before any check-in has put the GPO into WaitingApproval.
        Assert.Contains("not waiting for approval", Fails($"Approve-CMObject -DistinguishedName '{Baseline}'"));
        CheckIn("1");
        // -CancelApproval returns the GPO to CheckedOut with approval NotAvailable, which is why
        // the next line can check it in again without a new check-out.
        Run($"Approve-CMObject -DistinguishedName '{Baseline}' -CancelApproval");
        Assert.Equal(new Status(WorkflowEditStatus.CheckedOut, WorkflowApprovalStatus.NotAvailable), StatusOf(Baseline));
        Run(Edit("Edit-CMGPO", "CheckIn", Baseline, "-VersionMajor 1 -VersionMinor 2"));
        // Suspend-CMObject rejects the waiting version, and a rejected object cannot be published.
        Run($"Suspend-CMObject -DistinguishedName '{Baseline}'");
        Assert.Equal(WorkflowApprovalStatus.Rejected, StatusOf(Baseline).ApprovalStatus);
        Assert.Contains("not approved", Fails($"Publish-CMObject -DistinguishedName '{Baseline}' -Immediately"));

        CheckIn("3");
        Run($"Approve-CMObject -DistinguishedName '{Baseline}'");
        // A planned deployment sets the status to ScheduledForDeployment and stores a plan whose
        // AutoRevert follows -RevertOnError.
        Run($"Publish-CMObject -DistinguishedName '{Baseline}' -DeployDate '2027-01-15T02:00:00Z' -RevertOnError");
        var scheduled = Run<RegisteredObject>($"Get-CMObject -DistinguishedName '{Baseline}'").Single();
        Assert.Equal(WorkflowApprovalStatus.ScheduledForDeployment, scheduled.ObjectStatus.ApprovalStatus);
        Assert.True(scheduled.Plan.AutoRevert);
        Assert.StartsWith("2027-01-15", scheduled.Plan.Date);
        // Cancelling the plan drops the status back to Approved. An immediate publish then gives
        // InProduction and Deployed.
        Run($"Publish-CMObject -DistinguishedName '{Baseline}' -CancelDeployment");
        Assert.Equal(WorkflowApprovalStatus.Approved, StatusOf(Baseline).ApprovalStatus);
        Run($"Publish-CMObject -DistinguishedName '{Baseline}' -Immediately");
        Assert.Equal(new Status(WorkflowEditStatus.InProduction, WorkflowApprovalStatus.Deployed), StatusOf(Baseline));
    }
}

public class HistoryTests : WorkflowTest
{
    [Fact]
    public void ComparesAndRestoresStoredVersions()
    {
        void CheckIn(string minor) => Run(Edit("Edit-CMEntity", "CheckOut", EdgeProfile) + "; " + Edit("Edit-CMEntity", "CheckIn", EdgeProfile, $"-VersionMajor 1 -VersionMinor {minor}"));
        Run($"Register-CMIntuneEntity -DistinguishedName '{EdgeProfile}'");
        // Each MoveHomePage before a check-in adds or changes the home page setting, so the two
        // check-ins store different contents.
        MoveHomePage("https://intranet");
        CheckIn("1");
        MoveHomePage("https://portal");
        CheckIn("2");
        var versions = Run<HistoryEntry>($"Get-CMHistory -DistinguishedName '{EdgeProfile}'");
        // Registration stored version 1.0, so the history holds three entries, oldest first.
        Assert.Equal(new[] { "1.0", "1.1", "1.2" }, versions.Select(v => v.Version));

        // Compares by history entry ID: indexes 0, 1 and 2 are versions 1.0, 1.1 and 1.2.
        ComparisonResult Compare(int left, int right) => Run<ComparisonResult>($"Compare-CMVersions -VersionLeft {versions[left].ID} -VersionRight {versions[right].ID}").Single();
        // Going from 1.0 to 1.1 adds the home page setting, 1.1 to 1.2 changes its URL, and 1.2
        // back to 1.0 removes it. The one changed value is the newer URL.
        Assert.Equal((1, 0, 0), (Compare(0, 1).Added, Compare(0, 1).Removed, Compare(0, 1).Changed));
        Assert.Equal((0, 0, 1), (Compare(1, 2).Added, Compare(1, 2).Removed, Compare(1, 2).Changed));
        Assert.Equal((0, 1, 0), (Compare(2, 0).Added, Compare(2, 0).Removed, Compare(2, 0).Changed));
        Assert.Equal("https://portal", Compare(1, 2).ComparisonElements.Single().SettingsEdit.Single().Values.Single());

        // Before the restore the profile holds two settings. Restoring 1.0 leaves only "Allow
        // InPrivate mode" and leaves the profile CheckedOut.
        Assert.Equal(2, Run($"Get-CMContainment -DistinguishedName '{EdgeProfile}'").Count);
        Run($"Restore-CMObject -DistinguishedName '{EdgeProfile}' -VersionID {versions[0].ID}");
        Assert.Equal("Allow InPrivate mode", Run<ComparisonElement>($"Get-CMContainment -DistinguishedName '{EdgeProfile}'").Single().Name);
        Assert.Equal(WorkflowEditStatus.CheckedOut, StatusOf(EdgeProfile).EditStatus);
    }
}

public class SearchTests : WorkflowTest
{
    [Fact]
    public void SearchesSettingsOfGPOsAndIntuneProfiles()
    {
        // In the sample, only one GPO setting path contains "update". StartPos and EndPos mark the
        // match inside SettingPath.Data, compared without case.
        var found = Run<SearchResultItem>("Search-CMContainment -GPO -Pattern update -Operator Contains -Place SettingPath").Single();
        Assert.Equal("Workstation Baseline", found.ObjectDisplayName);
        Assert.Equal("update", found.SettingPath.Data.Substring(found.SettingPath.StartPos, found.SettingPath.EndPos - found.SettingPath.StartPos), ignoreCase: true);
        // The same pattern matches no setting value, so Place limits where the search looks.
        Assert.Empty(Run("Search-CMContainment -GPO -Pattern update -Operator Contains -Place SettingValue"));
        Assert.Equal(2, Run("Search-CMContainment -GPO -Pattern Enabled -Operator StartsWith -Place Everywhere").Count);
        // Equals and DoesNotEqual on "false" each match exactly one profile in the sample.
        Assert.Equal("Edge Baseline", Run<SearchResultItem>("Search-CMContainment -Intune -Pattern false -Operator Equals -Place SettingValue").Single().ObjectDisplayName);
        Assert.Equal("iOS Restrictions", Run<SearchResultItem>("Search-CMContainment -Intune -Pattern false -Operator DoesNotEqual -Place SettingValue").Single().ObjectDisplayName);
    }
}

public class AuditTests : WorkflowTest
{
    [Fact]
    public void FiltersSortsAndCountsEvents()
    {
        // Registering both GPOs logs two TakeControl events. The check-out, check-in and approval
        // that follow add events for the baseline only.
        Run($"Register-CMGPO -GPODistinguishedName '{Baseline}'; Register-CMGPO -GPODistinguishedName '{DefaultPolicy}'");
        Run(Edit("Edit-CMGPO", "CheckOut", Baseline) + "; " + Edit("Edit-CMGPO", "CheckIn", Baseline, "-VersionMajor 1 -VersionMinor 1"));
        Run($"Approve-CMObject -DistinguishedName '{Baseline}'");

        // "baseline" matches "Workstation Baseline", so the name filter is not an exact match.
        // Sorting by Operation in descending order puts TakeControl before Approve.
        var events = Run<OperationStatus>("Get-CMEvents -Filter @{ObjectName='baseline'; Actions=@('TakeControl','Approve'); FieldToSort='Operation'; SortAscending=$false}");
        Assert.Equal(new[] { CMGPIOperationType.TakeControl, CMGPIOperationType.Approve }, events.Select(e => e.Operation));
        Assert.All(events, e => Assert.Equal(("Workstation Baseline", "CORP\\admin"), (e.ObjectName, e.User)));
        // A total of 3 is two TakeControl events plus one Approve; with TakeControl alone it is 2.
        // Actions and Locations accept either an array or a single string.
        Assert.Equal(3, Run<DataCounter>("Get-CMEvents -Filter @{Actions=@('TakeControl','Approve'); Locations=@('corp.example.com')} -CountOnly").Single().Total);
        Assert.Equal(2, Run<DataCounter>("Get-CMEvents -Filter @{Actions='TakeControl'; Locations='corp.example.com'} -CountOnly").Single().Total);
        // Sorting by a field the events do not have is refused.
        Assert.Contains("is no field", Fails("Get-CMEvents -Filter @{FieldToSort='Colour'}"));

        // With -WorkflowHistory and an empty filter, only this DN's events come back, in the order
        // they happened; the last one carries the checked-in version 1.1.
        var history = Run<OperationStatus>($"Get-CMEvents -Filter @{{}} -WorkflowHistory -DistinguishedName '{Baseline}'");
        Assert.Equal(new[] { CMGPIOperationType.TakeControl, CMGPIOperationType.CheckOut, CMGPIOperationType.CheckIn, CMGPIOperationType.Approve }, history.Select(e => e.Operation));
        Assert.Equal("1.1", history.Last().Version);
    }
}

public class MigrationTests : WorkflowTest
{
    [Fact]
    public void MovesAGPOSettingIntoASettingsCatalogProfile()
    {
        var setting = Run<IntuneSettingDescription>("Find-CMSettingsCatalogSetting -Scope Computer -PolicyPath 'Windows Components/Microsoft Edge' -PolicySettingName 'Configure the home page URL'").Single();
        Assert.Equal("Configure the home page URL", setting.Name);
        // The same setting looked up under User scope has no mapping.
        Assert.Contains("no Intune setting is mapped", Fails("Find-CMSettingsCatalogSetting -Scope User -PolicyPath 'Windows Components/Microsoft Edge' -PolicySettingName 'Configure the home page URL'"));

        // Two settings are sent in one call: one for EdgeProfile and one for a profile DN absent
        // from the directory. There is one result per setting, in order, and the failure does not
        // stop the first move.
        var results = Run<OperationResult>($"$d = [pscustomobject]@{{url='https://intranet'}}; " +
            $"$good = New-CMSettingInSettingsCatalog -SettingsCatalogDistinguishedName '{EdgeProfile}' -IntuneSettingId '{setting.Id}' -Data $d; " +
            $"$bad = New-CMSettingInSettingsCatalog -SettingsCatalogDistinguishedName 'CN=missing,CN=SettingsCatalog,DC={Tenant}' -IntuneSettingId '{setting.Id}' -Data $d; " +
            "Set-CMSettingsInSettingsCatalog -Settings $good,$bad");
        Assert.Equal(new[] { PossibleOperationStates.Success, PossibleOperationStates.Failed }, results.Select(r => r.FinalState));
        Assert.Contains("no settings catalog profile", results[1].Description);
        // Building a setting with a null url needs no existing profile or setting ID, and the data
        // item keeps null as its Value.
        Assert.Null(Run<DataItem>("(New-CMSettingInSettingsCatalog -SettingsCatalogDistinguishedName x -IntuneSettingId y -Data ([pscustomobject]@{url=$null})).Data").Single().Value);
        // The moved setting is the last containment element. It shows as an added setting named
        // url that carries the URL.
        var moved = Run<ComparisonElement>($"Get-CMContainment -DistinguishedName '{EdgeProfile}'").Last();
        Assert.Equal(("Configure the home page URL", "url", "https://intranet"), (moved.Name, moved.SettingsAdd.Single().Name, (string)moved.SettingsAdd.Single().Values.Single()));
    }
}
