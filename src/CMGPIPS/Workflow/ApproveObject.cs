/*
 * Implements Approve-CMObject. It sends Approve or, with -CancelApproval, CancelApproval for the
 * given distinguished name to ApprovalMan. It does not wait and writes no output.
 */
using BriteLix;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsLifecycle.Approve, "CMObject")]
    public class ApproveObject : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter CancelApproval { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            if (CancelApproval.IsPresent)
            {
                this.Connection.Query(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("CancelApproval/{0}", DistinguishedName));
            }
            else
            {
                this.Connection.Query(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("Approve/{0}", DistinguishedName));
            }
        }
    }
}
