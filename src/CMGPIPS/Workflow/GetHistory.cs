/*
 * Implements Get-CMHistory. It asks ApprovalMan to start a history request for the distinguished
 * name, then repeatedly collects batches of entries by request ID and streams each entry to the
 * pipeline until the server reports the history complete.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsCommon.Get, "CMHistory")]
    public class GetHistory : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            Guid requestId = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("RequestHistory/{0}", DistinguishedName)).RequestID;

            // Each batch is written before IsFinished is checked, so the entries of the final
            // batch still reach the pipeline. The one-second pause applies only between unfinished
            // batches, and there is no retry limit.
            while (true)
            {
                HistoryEntries entries = this.Connection.Query<HistoryEntries>(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("ReceiveHistory/{0}", requestId));
                foreach (HistoryEntry entry in entries.Entries)
                {
                    this.WriteObject(entry);
                }

                if (entries.IsFinished)
                {
                    break;
                }

                this.Wait();
            }
        }
    }
}
