// The directory file of the CMGPI server stand-in: what the real server reads from AD and Intune.
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using BriteLix.Interfaces;

namespace CMGPIServer;

[DataContract]
public class DirectoryFile
{
    [DataMember] public DirectoryDomain[] Domains { get; set; }
    [DataMember] public DirectoryTenant[] Tenants { get; set; }
    [DataMember] public DirectoryUser[] Users { get; set; }
    [DataMember] public string LoggedIn { get; set; }
    [DataMember] public SettingMapping[] SettingsMap { get; set; }

    public static DirectoryFile Load(string path)
    {
        using var fs = File.OpenRead(path);
        return (DirectoryFile)new DataContractJsonSerializer(typeof(DirectoryFile)).ReadObject(fs);
    }
}

[DataContract]
public class DirectoryDomain
{
    [DataMember] public string FQDN { get; set; }
    [DataMember] public string ForestRoot { get; set; }
    [DataMember] public DCDescription[] DCs { get; set; }
    [DataMember] public WMIFilter[] WMIFilters { get; set; }
    [DataMember] public DirectoryContainer[] Containers { get; set; }
    [DataMember] public DirectoryGPO[] GPOs { get; set; }
}

[DataContract]
public class DirectoryContainer
{
    [DataMember] public RegisteredObject.AvailableTypes Type { get; set; }
    [DataMember] public string Name { get; set; }
    [DataMember] public string DN { get; set; }
    [DataMember] public string[] Links { get; set; }
}

[DataContract]
public class DirectoryGPO
{
    [DataMember] public string Name { get; set; }
    [DataMember] public string DN { get; set; }
    [DataMember] public ComparisonElement[] Settings { get; set; }
    [DataMember] public SystemDelegation[] SystemDelegations { get; set; }
}

[DataContract]
public class DirectoryTenant
{
    [DataMember] public string TenantId { get; set; }
    [DataMember] public DirectoryProfile[] Profiles { get; set; }
    [DataMember] public AzureADGroup[] Groups { get; set; }
    [DataMember] public AssignmentFilter[] AssignmentFilters { get; set; }
    [DataMember] public IntuneTag[] Tags { get; set; }
}

[DataContract]
public class DirectoryProfile
{
    [DataMember] public string DN { get; set; }
    [DataMember] public string Name { get; set; }
    [DataMember] public IntuneEntityType EntityType { get; set; }
    [DataMember] public IntunePlatformType Platform { get; set; }
    [DataMember] public ComparisonElement[] Settings { get; set; }
}

[DataContract]
public class DirectoryUser
{
    [DataMember] public string Login { get; set; }
    [DataMember] public BriteLix.Tools.AuthenticationProvider Provider { get; set; }
    [DataMember] public string[] Roles { get; set; }
    [DataMember] public string Photo { get; set; }
}

[DataContract]
public class SettingMapping
{
    [DataMember] public GPOSettingDescription GPOSetting { get; set; }
    [DataMember] public IntuneSettingDescription IntuneSetting { get; set; }
}
