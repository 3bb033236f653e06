/*
 * Defines Get-CMRequestStatistics, which fetches the DataCounter for one request from the
 * StatisticsMan interface and writes it as one object.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Statistics
{
    [Cmdlet(VerbsCommon.Get, "CMRequestStatistics")]
    public class GetRequestStatistics : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public Guid RequestID { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // RequestID is a Guid parameter, so PowerShell rejects text that is not a valid Guid
            // before this code runs.
            var counter = this.Connection.Query<DataCounter>(BriteLix.CMGPIInterfaces.StatisticsMan,
                ServiceConnection.MakeAction("RequestStatistics/{0}", RequestID),
                BriteLix.ServiceConnection.GET);

            WriteObject(counter);
        }
    }
}
