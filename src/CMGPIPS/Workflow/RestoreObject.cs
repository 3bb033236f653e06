/*
 * Implements Restore-CMObject. It asks EditorialMan to roll the object back to the given version
 * ID, then blocks in WaitForRequestCompletion until that request finishes. It writes nothing to
 * the pipeline.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsData.Restore, "CMObject")]
    public class RestoreObject : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        [Parameter(Mandatory = true)]
        public Guid VersionID { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            Guid requestId = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("RequestRollback/{0}/{1}", DistinguishedName, VersionID)).RequestID;
            WaitForRequestCompletion(requestId);
        }
    }
}
