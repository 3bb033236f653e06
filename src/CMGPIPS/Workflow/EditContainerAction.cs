/*
 * Names container edit operations: check-out states, links, restore, and GPO inheritance blocking
 * and its query.
 */
namespace CMGPIPS.Workflow
{
    public enum EditContainerAction
    {
        CheckOut,
        CheckIn,
        CancelCheckOut,
        SetLinks,
        GetLinks,
        CheckOutWithOverride,
        Restore,
        BlockGPOInheritance,
        UnBlockGPOInheritance,
        GetBlockGPOInheritance
    }
}
