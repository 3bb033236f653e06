/*
 * Defines Suspend-CMObject, which sends a GET to Reject/{DN} on the ApprovalMan interface for one
 * object and writes nothing to the pipeline.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsLifecycle.Suspend, "CMObject")]
    public class SuspendObject : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The distinguished name is the only input, and it fills the {0} slot of the path.
            Connection.Query(BriteLix.CMGPIInterfaces.ApprovalMan,
                ServiceConnection.MakeAction("Reject/{0}", DistinguishedName),
                ServiceConnection.GET);
        }
    }
}
