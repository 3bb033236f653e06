/*
 * Defines Get-CMIntuneEntities, an ObjectsRetriever whose only addition is the fixed action path
 * RequestIntuneProfiles.
 */
using CMGPIPS.Workflow;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMIntuneEntities")]
    public class GetIntuneEntities : ObjectsRetriever
    {
        protected override string ActionPath
        {
            get { return "RequestIntuneProfiles"; }
        }
    }
}
