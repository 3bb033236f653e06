/*
 * Each member name here matches a string constant in SystemRoles exactly.
 */
namespace BriteLix.Interfaces
{
    public enum Roles
    {
        ProductAdministrator = 0,
        GPOCreator = 1,
        Editor = 2,
        Approver = 3,
        Auditor = 4,
        BreakGlass = 5
    }
}
