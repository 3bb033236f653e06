/*
 * Releases control of a container through the objects manager and then waits for the request.
 * Force switches to the forced release action.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Unregister, "CMContainer")]
    public class UnregisterContainer : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string ContainerDistinguishedName { get; set; }

        [Parameter]
        public SwitchParameter Force { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // Force selects ForceUnTakeControl; without it UnTakeControlOverContainer is used,
            // each with the container's distinguished name.
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction((Force) ? "ForceUnTakeControl/{0}" : "UnTakeControlOverContainer/{0}", ContainerDistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
