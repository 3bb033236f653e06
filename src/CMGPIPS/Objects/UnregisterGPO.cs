/*
 * Releases control of one GPO by starting an untake-control request for its distinguished name.
 * The cmdlet then waits until WaitForRequestCompletion returns.
 */
using System.Management.Automation;
using BriteLix;
using System;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Unregister, "CMGPO")]
    public class UnregisterGPO : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string GPODistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction("UnTakeControlOverGPO/{0}", GPODistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
