/*
 * Defines Get-CMControlled, an ObjectsRetriever whose only addition is the fixed action path
 * RequestControlledObjects.
 */
using CMGPIPS.Workflow;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMControlled")]
    public class GetControlled : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get { return "RequestControlledObjects"; }
        }
    }
}
