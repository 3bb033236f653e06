/*
 * Defines Get-CMRemovedGPOs, an ObjectsRetriever whose only addition is the fixed action path
 * RequestRemovedGPOs.
 */
using CMGPIPS.Workflow;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMRemovedGPOs")]
    public class GetRemovedGPOs : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get
            {
                return "RequestRemovedGPOs";
            }
        }
    }
}
