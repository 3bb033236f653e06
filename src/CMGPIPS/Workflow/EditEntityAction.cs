/*
 * Names entity edit operations: check-out states, editing, restore and tags.
 */
namespace CMGPIPS.Workflow
{
    public enum EditEntityAction
    {
        CheckOut,
        CheckIn,
        CancelCheckOut,
        StartEditing,
        CheckOutWithOverride,
        Restore,
        GetTags,
        SetTags
    }
}
