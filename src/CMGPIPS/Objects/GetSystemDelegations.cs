/*
 * Defines Get-CMSystemDelegations, which starts a server-side operation for one distinguished name
 * and then polls it. Delegations are streamed to the pipeline batch by batch until the server
 * reports that the operation is finished.
 */
using BriteLix;
using System;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.Objects
{
    [Cmdlet(VerbsCommon.Get, "CMSystemDelegations")]
    public class GetSystemDelegations : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var opResult = this.Connection.Query<AsyncOperationResult>(BriteLix.CMGPIInterfaces.ObjectsMan,
                ServiceConnection.MakeAction("SystemDelegations/{0}", DistinguishedName),
                BriteLix.ServiceConnection.GET);

            // The RequestID from the first call is the only link between the start request and the
            // polls.
            var opId = opResult.RequestID;

            while (true)
            {
                var delegations = Connection.Query<SystemDelegations>(BriteLix.CMGPIInterfaces.ObjectsMan,
                    ServiceConnection.MakeAction("SystemDelegationsInRequest/{0}", opId),
                    BriteLix.ServiceConnection.GET);

                // Each poll's items are written before IsFinished is checked, so the batch from
                // the last poll is still output.
                foreach (var item in delegations.Delegations)
                    WriteObject(item);

                // The loop has no poll limit; it ends only when IsFinished is true or a query
                // throws, and Wait runs between polls.
                if (delegations.IsFinished)
                    break;
                else
                    this.Wait();
            }
        }
    }
}
