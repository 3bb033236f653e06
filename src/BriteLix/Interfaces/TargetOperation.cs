/*
 * Two operations, Editing 0 and Approving 1; Editing is the default.
 */
namespace BriteLix.Interfaces
{
    public enum TargetOperation
    {
        Editing = 0,
        Approving = 1
    }
}
