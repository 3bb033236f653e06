/*
 * Implements Edit-CMEntity, which runs the operation chosen by -Action against EditorialMan for
 * one distinguished name. Check-out, check-in, cancel, override and restore start asynchronous
 * requests, and the cmdlet waits on them through WaitForRequestCompletion. StartEditing and the
 * tag actions are single calls that leave requestID empty and return at once. Read actions write
 * their result to the pipeline.
 */
using BriteLix;
using System;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsData.Edit, "CMEntity")]
    public class EditEntity : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public EditEntityAction Action { get; set; }

        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        /// <summary>
        /// When omitted, this and VersionMinor stay 0, which then goes into the CheckIn path as-is.
        /// </summary>
        [Parameter(Mandatory = false)]
        public int VersionMajor { get; set; }

        [Parameter(Mandatory = false)]
        public int VersionMinor { get; set; }

        /// <summary>
        /// Used only by SetTags.
        /// </summary>
        [Parameter(Mandatory = false)]
        public string[] NewTags { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Stays Guid.Empty for StartEditing and the tag actions, which skips the final wait.
            Guid requestID = Guid.Empty;
            switch (this.Action)
            {
                case EditEntityAction.CheckOut:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}", DistinguishedName)).RequestID;
                    break;
                case EditEntityAction.CheckIn:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckIn/{0}/{1}/{2}", DistinguishedName, VersionMajor, VersionMinor)).RequestID;
                    break;
                case EditEntityAction.CancelCheckOut:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CancelCheckOut/{0}", DistinguishedName)).RequestID;
                    break;
                case EditEntityAction.StartEditing:
                    // Returns a reference path string, which is written out without waiting on any
                    // request.
                    string referencePath = this.Connection.Query<string>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("StartEditing/{0}", DistinguishedName));
                    this.WriteObject(referencePath);
                    break;
                case EditEntityAction.CheckOutWithOverride:
                    // The override and restore actions reuse CheckOut with a SkipConsistencyCheck
                    // or Rollback suffix.
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}/SkipConsistencyCheck", DistinguishedName)).RequestID;
                    break;
                case EditEntityAction.Restore:
                    requestID = this.Connection.Query<BriteLix.Interfaces.AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}/Rollback", DistinguishedName)).RequestID;
                    break;
                case EditEntityAction.GetTags:
                    string[] tags = this.Connection.Query<string[]>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ProfileTags/{0}", DistinguishedName));
                    // Tags are written one at a time, so the pipeline receives separate strings
                    // rather than one array.
                    foreach (string tag in tags)
                    {
                        this.WriteObject(tag);
                    }
                    break;
                case EditEntityAction.SetTags:
                    // POSTs whatever NewTags holds, which is null when -NewTags was not given.
                    this.Connection.Query(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ProfileTags/{0}", DistinguishedName), "POST", (object)this.NewTags);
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
