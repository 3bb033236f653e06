using CMGPIPS.Common;
using CMGPIPS.Utilities;
using CMGPIPS.Workflow;
using CALTATEC.CMAz.PowerShell.Common;
using CALTATEC.CMAz.PowerShell.Utilities;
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
