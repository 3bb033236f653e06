/*
 * Kinds of controlled objects: GPO is 0, Container 1 and IntuneProfile 2.
 */
namespace BriteLix.Interfaces
{
    public enum TargetObjects
    {
        GPO = 0,
        Container = 1,
        IntuneProfile = 2
    }
}
