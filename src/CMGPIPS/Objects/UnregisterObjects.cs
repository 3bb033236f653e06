/*
 * Releases control of several objects in one request by posting their distinguished names, then
 * waits on the returned request ID.
 */
using System;
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Unregister, "CMObjects")]
    public class UnregisterObjects : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string[] DistinguishedNames
        {
            get;
            set;
        }

        [Parameter]
        public SwitchParameter Force
        {
            get;
            set;
        }


        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // Force posts to UnTakeControlWithForce instead of UnTakeControl, and the object cast
            // keeps the name array as one payload argument.
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                (Force) ? "ObjectsStates/UnTakeControlWithForce" : "ObjectsStates/UnTakeControl", "POST", (object)DistinguishedNames).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
