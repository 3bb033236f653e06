/*
 * Registers a container with the objects manager by starting a take-control request for its
 * distinguished name. The returned request ID is then handed to WaitForRequestCompletion.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Register, "CMContainer")]
    public class RegisterContainer : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string ContainerDistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction("TakeControlOverContainer/{0}", ContainerDistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
