/*
 * Immutable record of the values that identify an Intune profile: tenant, profile ID, entity type,
 * platform type and policy type, each set once in the constructor and exposed as a readonly public
 * field.
 */
using BriteLix.Interfaces;

namespace BriteLix.Tools
{
    public class DistinguishedNameIntuneProfileData
    {
        public readonly string TenantID;
        public readonly string ProfileID;
        public readonly IntuneEntityType ProfileType;
        public readonly IntunePlatformType PlatformType;
        public readonly string PolicyType;

        public DistinguishedNameIntuneProfileData(string tenantId, string profileId, IntuneEntityType profileType, IntunePlatformType platformType, string policyType)
        {
            TenantID = tenantId;
            ProfileID = profileId;
            ProfileType = profileType;
            PlatformType = platformType;
            PolicyType = policyType;
        }
    }    
}
