/*
 * Defines Get-CMGPO, an ObjectsRetriever whose only addition is the fixed action path RequestGPOs.
 */
using CMGPIPS.Workflow;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMGPO")]
    public class GetGPO : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get { return "RequestGPOs"; }
        }
    }
}
