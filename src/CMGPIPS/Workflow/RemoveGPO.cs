/*
 * Implements Remove-CMGPO. It asks EditorialMan to delete the GPO by distinguished name and blocks
 * until the returned request reports finished.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Remove, "CMGPO")]
    public class RemoveGPO : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string GPODistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            System.Guid requestId = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("DeleteGPO/{0}", GPODistinguishedName)).RequestID;
            WaitForRequestCompletion(requestId);
        }
    }
}
