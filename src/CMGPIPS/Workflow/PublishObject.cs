/*
 * Implements Publish-CMObject with three parameter sets. An immediate deploy starts a Deploy
 * request on ApprovalMan and waits for it. A scheduled deploy POSTs a DeploymentPlan to
 * ScheduleDeployment. Cancelling sends DELETE to the same ScheduleDeployment action.
 * DistinguishedName belongs to no set, so every form requires it.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsData.Publish, "CMObject")]
    public class PublishObject : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        [Parameter(ParameterSetName = "ImmediateDeploy", Mandatory = true)]
        public SwitchParameter Immediately { get; set; }

        [Parameter(ParameterSetName = "ScheduledDeploy", Mandatory = true)]
        public DateTime DeployDate { get; set; }

        [Parameter(ParameterSetName = "ScheduledDeploy", Mandatory = false)]
        public SwitchParameter RevertOnError { get; set; }

        [Parameter(ParameterSetName = "CancelScheduledDeployment", Mandatory = true)]
        public SwitchParameter CancelDeployment { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The sets are told apart by which switch is present. Neither switch means the
            // ScheduledDeploy set, where DeployDate is mandatory.
            if (this.Immediately)
            {
                Guid requestId = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("Deploy/{0}", DistinguishedName)).RequestID;
                this.WaitForRequestCompletion(requestId);
            }
            else if (this.CancelDeployment)
            {
                this.Connection.Query(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("ScheduleDeployment/{0}", this.DistinguishedName), "DELETE");
            }
            else
            {
                // The date is sent as text in the round-trip "o" format. AutoRevert is true only
                // when -RevertOnError was given.
                DeploymentPlan plan = new DeploymentPlan
                {
                    AutoRevert = this.RevertOnError,
                    Date = this.DeployDate.ToString("o")
                };

                this.Connection.Query(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("ScheduleDeployment/{0}", DistinguishedName), "POST", plan);
            }
        }
    }
}
