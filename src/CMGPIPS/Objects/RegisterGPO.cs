/*
 * Starts a take-control request on the objects manager for the named GPO. The cmdlet then passes
 * the request ID to WaitForRequestCompletion instead of returning straight away.
 */
using System;
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;


namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Register, "CMGPO")]
    public class RegisterGPO : CMCmdlet
    {
        [Parameter(Mandatory=true)]
        public string GPODistinguishedName
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction("TakeControlOverGPO/{0}", GPODistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
