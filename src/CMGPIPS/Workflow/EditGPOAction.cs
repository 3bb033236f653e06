/*
 * Names GPO edit operations: check-out states, editing, restore and WMI filter access.
 */
namespace CMGPIPS.Workflow
{
    public enum EditGPOAction
    {
        CheckOut,
        CheckIn,
        CancelCheckOut,
        StartEditing,
        StopEditing,
        CheckOutWithOverride,
        Restore,
        GetWMIFilter,
        SetWMIFilter
    }
}
