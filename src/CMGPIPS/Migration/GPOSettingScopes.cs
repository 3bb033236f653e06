/*
 * The two scopes a group policy setting can apply to: computer or user.
 */
namespace CMGPIPS.Migration
{
    public enum GPOSettingScopes
    {
        Computer,
        User
    }
}
