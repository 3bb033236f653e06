/*
 * Registers an Intune entity by starting a take-control request for its distinguished name on the
 * objects manager. The returned request ID then goes to WaitForRequestCompletion.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Register, "CMIntuneEntity")]
    public class RegisterIntuneEntity : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName
        {
            get;
            set;
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction("TakeControlOverIntuneProfile/{0}", DistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
