/*
 * Implements Edit-CMGPO, which runs the operation chosen by -Action against EditorialMan for one
 * GPO. Check-out, check-in, cancel, override and restore start asynchronous requests, and the
 * cmdlet polls them through WaitForRequestCompletion. StartEditing, StopEditing and the WMI-filter
 * actions are single calls that return at once. The read actions write their result to the
 * pipeline.
 */
using BriteLix;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsData.Edit, "CMGPO")]
    public class EditGPO : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public EditGPOAction Action { get; set; }

        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        /// <summary>
        /// When omitted, this and VersionMinor stay 0, so CheckIn sends CheckIn/&lt;dn&gt;/0/0.
        /// </summary>
        [Parameter(Mandatory = false)]
        public int VersionMajor { get; set; }

        [Parameter(Mandatory = false)]
        public int VersionMinor { get; set; }

        /// <summary>
        /// Used only by SetWMIFilter.
        /// </summary>
        [Parameter(Mandatory = false)]
        public string WMIFilterPath { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Stays Guid.Empty for the synchronous actions, which skips the final wait.
            Guid requestID = Guid.Empty;
            switch (this.Action)
            {
                case EditGPOAction.CheckOut:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}", DistinguishedName)).RequestID;
                    break;
                case EditGPOAction.CheckIn:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckIn/{0}/{1}/{2}", DistinguishedName, VersionMajor, VersionMinor)).RequestID;
                    break;
                case EditGPOAction.CancelCheckOut:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CancelCheckOut/{0}", DistinguishedName)).RequestID;
                    break;
                case EditGPOAction.StartEditing:
                    // The reference path returned by the server is written out as a string.
                    string referencePath = this.Connection.Query<string>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("StartEditing/{0}", DistinguishedName));
                    this.WriteObject(referencePath);
                    break;
                case EditGPOAction.StopEditing:
                    // StopEditing is a plain call with no output and no request to wait on.
                    this.Connection.Query(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("StopEditing/{0}", DistinguishedName));
                    break;
                case EditGPOAction.CheckOutWithOverride:
                    // The override and restore actions reuse CheckOut with a SkipConsistencyCheck
                    // or Rollback suffix.
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}/SkipConsistencyCheck", DistinguishedName)).RequestID;
                    break;
                case EditGPOAction.Restore:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}/Rollback", DistinguishedName)).RequestID;
                    break;
                case EditGPOAction.GetWMIFilter:
                    string WMIFilter = this.Connection.Query<string>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("AssociatedWMIFilter/{0}", DistinguishedName));
                    this.WriteObject(WMIFilter);
                    break;
                case EditGPOAction.SetWMIFilter:
                    // Omitting -WMIFilterPath POSTs an empty string rather than null.
                    this.Connection.Query(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("AssociatedWMIFilter/{0}", DistinguishedName), "POST", this.WMIFilterPath ?? string.Empty);
                    break;
                default:
                    throw new NotImplementedException();
            }

            if (Guid.Empty != requestID)
            {
                this.WaitForRequestCompletion(requestID);
            }
        }
    }
}
