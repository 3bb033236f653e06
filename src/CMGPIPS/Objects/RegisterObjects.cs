/*
 * Takes control of several objects in one request by posting their distinguished names to the
 * objects manager. The cmdlet then waits on the request ID.
 */
using System;
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Register, "CMObjects")]
    public class RegisterObjects : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string[] DistinguishedNames
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                "ObjectsStates/TakeControl", "POST", (object)DistinguishedNames).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
