/*
 * Releases control of an Intune entity by starting an untake-control request for its distinguished
 * name. The request ID then goes to WaitForRequestCompletion.
 */
using System.Management.Automation;
using BriteLix;
using System;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsLifecycle.Unregister, "CMIntuneEntity")]
    public class UnregisterIntuneEntity : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            Guid requestID = Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction("UnTakeControlOverIntuneProfile/{0}", DistinguishedName)).RequestID;
            WaitForRequestCompletion(requestID);
        }
    }
}
