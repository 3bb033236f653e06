using BriteLix.Interfaces;
using BriteLix.Tools;
using Xunit;

namespace CMGPIPS.Tests;

public class ArgsStreamTests
{
    [Fact]
    public void TakesArgumentsInOrderAndRefusesMoreThanRemain()
    {
        // There are three arguments: taking two leaves one, so asking for two more must throw.
        var args = new ArgsStream(new[] { "-Server", "cmgpi", "-Port" });
        Assert.Equal(new[] { "-Server", "cmgpi" }, args.GetArguments(2));
        // Afterwards IsEnd is true, so the failed call also used up the one argument that was
        // left.
        var e = Assert.Throws<ArgsException>(() => args.GetArguments(2));
        Assert.Equal("Expected an argument", e.Message);
        Assert.True(args.IsEnd);
    }
}

public class CachedResourceTests
{
    [Fact]
    public void RefreshesAMissingOrStaleCopyAndLeavesAFreshOne()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var source = Path.Combine(dir, "source.json");
        var cached = Path.Combine(dir, "cached.json");
        File.WriteAllText(source, "v1");

        // When no cached copy exists, one is made from the source.
        CachedResource.RefreshFile(source, cached, TimeSpan.FromHours(1));
        Assert.Equal("v1", File.ReadAllText(cached));

        File.WriteAllText(source, "v2");
        // Within the one-hour limit the copy still counts as fresh, so the new content is not
        // copied.
        CachedResource.RefreshFile(source, cached, TimeSpan.FromHours(1));
        Assert.Equal("v1", File.ReadAllText(cached));

        // Setting the cached file's write time two hours back makes it older than the limit, so
        // the next call copies the new content.
        File.SetLastWriteTimeUtc(cached, DateTime.UtcNow.AddHours(-2));
        CachedResource.RefreshFile(source, cached, TimeSpan.FromHours(1));
        Assert.Equal("v2", File.ReadAllText(cached));
    }
}

/// <summary>The rules of the BriteLix data contracts and helpers that the cmdlets rest on.</summary>
public class RuleTests
{
    [Fact]
    public void AssignmentIdsAndEquality()
    {
        // By default MakeID joins the profile ID and the group ID with an underscore, so p1 and g1
        // give p1_g1.
        var group = new Assignment { AssignmentType = AssignmentType.Exclusion, AzureADGroupID = "g1", FilteringType = FilteringType.None, FilterID = "" };
        Assert.Equal("p1_g1", group.MakeID("p1"));
        // An all-devices or all-users assignment has no group, so a fixed GUID for its type takes
        // the group's place. The second argument replaces the underscore.
        Assert.Equal("p1/adadadad-808e-44e2-905a-0b7873a8a531", new Assignment { AssignmentType = AssignmentType.AllDevices }.MakeID("p1", "/"));
        Assert.Equal("p1_acacacac-9df4-4c7d-9d50-4ef0226f57a9", new Assignment { AssignmentType = AssignmentType.AllUsers }.MakeID("p1"));
        // == compares field values: a separate instance with the same fields is equal, and one
        // with another type is not.
        Assert.True(group == new Assignment { AssignmentType = AssignmentType.Exclusion, AzureADGroupID = "g1", FilteringType = FilteringType.None, FilterID = "" });
        Assert.True(group != new Assignment { AssignmentType = AssignmentType.Inclusion, AzureADGroupID = "g1", FilteringType = FilteringType.None, FilterID = "" });
        // Comparing with null gives false instead of throwing.
        Assert.False(group == null);
        // Two equal all-devices assignments hash alike, so the set keeps only one of them.
        Assert.Single(new HashSet<Assignment> { new Assignment { AssignmentType = AssignmentType.AllDevices }, new Assignment { AssignmentType = AssignmentType.AllDevices } });
    }

    [Fact]
    public void StatusEqualityTakesAnyApprovalStatus()
    {
        // Any as the approval status on the other side matches every approval status, while the
        // edit status must still agree.
        var checkedIn = new Status(WorkflowEditStatus.CheckedIn, WorkflowApprovalStatus.WaitingApproval);
        Assert.True(checkedIn == new Status(WorkflowEditStatus.CheckedIn, WorkflowApprovalStatus.Any));
        Assert.False(checkedIn == new Status(WorkflowEditStatus.CheckedIn, WorkflowApprovalStatus.Approved));
        Assert.False(checkedIn == new Status(WorkflowEditStatus.CheckedOut, WorkflowApprovalStatus.Any));
        // Checked in counts as in work; deleted does not.
        Assert.True(checkedIn.InWork());
        Assert.False(new Status(WorkflowEditStatus.Deleted, WorkflowApprovalStatus.NotAvailable).InWork());
    }

    [Fact]
    public void SystemDelegationsAreEquivalentWhateverTheOrderAndLoginCase()
    {
        // D builds an inheritable delegation from a login, a permission and a deny flag.
        SystemDelegation D(string login, GPOPermissions p, bool denied = false) => new() { Login = login, Permission = p, IsDenied = denied, Inheritable = true };
        var left = new[] { D("CORP\\Admins", GPOPermissions.permGPOEdit), D("CORP\\Users", GPOPermissions.permGPOApply) };
        // The same entries in another order and with lower-case logins are equivalent.
        Assert.True(SystemDelegation.AreEquivalent(left, new[] { D("corp\\users", GPOPermissions.permGPOApply), D("corp\\admins", GPOPermissions.permGPOEdit) }));
        // A difference in IsDenied alone makes the lists not equivalent.
        Assert.False(SystemDelegation.AreEquivalent(left, new[] { D("CORP\\Admins", GPOPermissions.permGPOEdit), D("CORP\\Users", GPOPermissions.permGPOApply, denied: true) }));
        // A list that lacks one of the entries is not equivalent either.
        Assert.False(SystemDelegation.AreEquivalent(left, left.Take(1)));
    }

    [Fact]
    public void OperationStatusFilterNamesOnlyTheFieldsThatAreSet()
    {
        // With no field set, the text is only the type name.
        Assert.Equal("OperationStatusFilter", new OperationStatusFilter().ToString());
        var filter = new OperationStatusFilter
        {
            MinDateTime = "2026-01-01", Actions = new[] { CMGPIOperationType.CheckIn, CMGPIOperationType.Approve },
            ObjectName = "Baseline", User = " ", FieldToSort = AuditFieldToSort.DateTime, SortAscending = false,
        };
        // The minimum date prints in brackets followed by a dash with nothing after it, because no
        // maximum is set. Actions are joined by commas, and a User of a single space is left out
        // as unset.
        Assert.Equal("OperationStatusFilter [2026-01-01-] Actions: CheckIn,Approve ObjectName: Baseline FieldToSort: DateTime SortAscending: False", filter.ToString());
    }

    [Theory]
    [InlineData(RegisteredObject.AvailableTypes.GPO, new[] { GPOPermissions.permGPOApply, GPOPermissions.permGPORead, GPOPermissions.permGPOEdit, GPOPermissions.permGPOEditSecurityAndDelete })]
    [InlineData(RegisteredObject.AvailableTypes.Site, new[] { GPOPermissions.permSOMLink })]
    [InlineData(RegisteredObject.AvailableTypes.OrganizationalUnit, new[] { GPOPermissions.permSOMLink, GPOPermissions.permSOMLogging, GPOPermissions.permSOMPlanning })]
    [InlineData(RegisteredObject.AvailableTypes.Domain, new[] { GPOPermissions.permSOMLink, GPOPermissions.permSOMLogging, GPOPermissions.permSOMPlanning, GPOPermissions.permSOMGPOCreate, GPOPermissions.permSOMWMICreate, GPOPermissions.permSOMWMIFullControl, GPOPermissions.permSOMStarterGPOCreate })]
    [InlineData(RegisteredObject.AvailableTypes.IntuneProfile, new GPOPermissions[0])]
    [InlineData(RegisteredObject.AvailableTypes.AdministrativeContainer, new GPOPermissions[0])]
    public void ApplicablePermissionsFollowTheObjectType(RegisteredObject.AvailableTypes type, GPOPermissions[] expected)
    {
        // Each object type maps to a fixed list of permissions in a fixed order, and Intune
        // profiles and administrative containers get an empty list.
        var o = new RegisteredObject { ObjectType = type };
        o.UpdateApplicablePermissions();
        Assert.Equal(expected, o.ApplicablePermissions);
        // A type value outside the enum throws NotImplementedException instead of giving an empty
        // list.
        Assert.Throws<NotImplementedException>(() => new RegisteredObject { ObjectType = (RegisteredObject.AvailableTypes)99 }.UpdateApplicablePermissions());
    }

    [Fact]
    public void UriBuilderPathsAndPorts()
    {
        // With true as the first argument and port 0, the URI gets port 8000 and the /CMGPI
        // prefix; with false it gets port 443 and /api/1.0.
        Assert.Equal("https://cmgpi:8000/CMGPI/FormsAuth/Login", new BriteLix.UriBuilder(true, "cmgpi", 0).BuildUri(BriteLix.CMGPIInterfaces.FormsAuth, "Login"));
        Assert.Equal("https://cmgpi:443/api/1.0/ObjectsMan/RequestGPOs", new BriteLix.UriBuilder(false, "cmgpi", 0).BuildUri(BriteLix.CMGPIInterfaces.ObjectsMan, "RequestGPOs"));
        // A port other than 0 is used as given.
        Assert.Equal("https://cmgpi:9443/api/1.0/SamlAuth/Login", new BriteLix.UriBuilder(false, "cmgpi", 9443).BuildUri(BriteLix.CMGPIInterfaces.SamlAuth, "Login"));
        // 65536 is one past the highest TCP port, so the constructor throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => new BriteLix.UriBuilder(true, "cmgpi", 65536));
        // An interface value outside the enum throws only when BuildUri is called.
        Assert.Throws<InvalidOperationException>(() => new BriteLix.UriBuilder(true, "cmgpi", 0).BuildUri((BriteLix.CMGPIInterfaces)99, "x"));
    }
}
