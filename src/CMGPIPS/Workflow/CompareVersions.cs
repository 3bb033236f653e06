/*
 * Implements Compare-CMVersions. It sends both version IDs to ApprovalMan's Compare action in
 * left/right order and writes the single ComparisonResult it receives.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsData.Compare, "CMVersions")]
    public class CompareVersions : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public Guid VersionLeft { get; set; }

        [Parameter(Mandatory = true)]
        public Guid VersionRight { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            ComparisonResult result = this.Connection.Query<ComparisonResult>(CMGPIInterfaces.ApprovalMan, ServiceConnection.MakeAction("Compare/{0}/{1}", this.VersionLeft, this.VersionRight));

            this.WriteObject(result);
        }
    }
}
