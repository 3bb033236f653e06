/*
 * Restores a deleted GPO through an asynchronous request on the objects manager, then waits for
 * that request to complete.
 */
using System;
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsData.Restore, "CMDeletedGPO")]
    public class RestoreDeletedGPO : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName
        {
            get;
            set;
        }

        [Parameter]
        public SwitchParameter WithLinks
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // WithLinks chooses the UndeleteWithLinks action; otherwise plain Undelete is used
            // with the same distinguished name.
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan, ServiceConnection.MakeAction(WithLinks ? "UndeleteWithLinks/{0}" : "Undelete/{0}", DistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
