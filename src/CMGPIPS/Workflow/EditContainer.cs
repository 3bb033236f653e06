/*
 * Implements Edit-CMContainer, which runs the one container operation chosen by -Action against
 * EditorialMan. The check-out, check-in, cancel, override and restore actions start asynchronous
 * requests. Their ID is kept in requestID and polled through WaitForRequestCompletion until done.
 * The link and GPO-inheritance actions are plain reads or POSTs that leave requestID empty and
 * return at once. The read actions write their results to the pipeline.
 */
using BriteLix;
using BriteLix.Interfaces;
using System;
using System.Linq;
using System.Management.Automation;

namespace CMGPIPS.Workflow
{
    [Cmdlet(VerbsData.Edit, "CMContainer")]
    public class EditContainer : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public EditContainerAction Action { get; set; }

        [Parameter(Mandatory = true)]
        public string DistinguishedName { get; set; }

        /// <summary>
        /// VersionMajor and VersionMinor default to 0 when omitted, so CheckIn without them sends
        /// CheckIn/&lt;dn&gt;/0/0.
        /// </summary>
        [Parameter(Mandatory = false)]
        public int VersionMajor { get; set; }

        [Parameter(Mandatory = false)]
        public int VersionMinor { get; set; }

        /// <summary>
        /// Used only by SetLinks. Each element must carry TargetDistinguishedName, Enabled and
        /// Enforced properties.
        /// </summary>
        [Parameter(Mandatory = false)]
        public PSObject[] Links { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Guid.Empty marks the actions that complete without a request ID, so the final wait
            // is skipped for them.
            Guid requestID = Guid.Empty;
            switch (this.Action)
            {
                case EditContainerAction.CheckOut:
                    requestID = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}", DistinguishedName)).RequestID;
                    break;
                case EditContainerAction.CheckIn:
                    requestID = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckIn/{0}/{1}/{2}", DistinguishedName, this.VersionMajor, this.VersionMinor)).RequestID;
                    break;
                case EditContainerAction.CancelCheckOut:
                    requestID = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CancelCheckOut/{0}", DistinguishedName)).RequestID;
                    break;
                case EditContainerAction.SetLinks:
                    // Enabled and Enforced go through ToString and bool.Parse. $true or the text
                    // "True" therefore work, but a value such as 1 throws before anything is sent,
                    // and so does a missing property or an unset -Links.
                    ContainerLinkDescription[] linksToSet = this.Links.Select(
                        l => new ContainerLinkDescription
                        {
                            TargetDistinguishedName = l.Properties["TargetDistinguishedName"].Value.ToString(),
                            Enabled = bool.Parse(l.Properties["Enabled"].Value.ToString()),
                            Enforced = bool.Parse(l.Properties["Enforced"].Value.ToString()),
                        }).ToArray();
                    // The whole list is POSTed in one request, and nothing is written back.
                    this.Connection.Query(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ContainerLinks/{0}", DistinguishedName), "POST", (object)linksToSet);
                    break;
                case EditContainerAction.GetLinks:
                    ContainerLinkDescription[] ContainerLinks = this.Connection.Query<ContainerLinkDescription[]>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ContainerLinks/{0}", DistinguishedName));
                    foreach (ContainerLinkDescription link in ContainerLinks)
                    {
                        // The output object renames the server's TargetCanonicalName to
                        // CanonicalName.
                        PSObject cmLink = new PSObject(new
                        {
                            TargetDistinguishedName = link.TargetDistinguishedName,
                            CanonicalName = link.TargetCanonicalName,
                            Enabled = link.Enabled,
                            Enforced = link.Enforced
                        });

                        this.WriteObject(cmLink);
                    }
                    break;
                case EditContainerAction.CheckOutWithOverride:
                    // Uses the CheckOut endpoint with a SkipConsistencyCheck suffix. Restore below
                    // uses the same endpoint with a Rollback suffix.
                    requestID = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}/SkipConsistencyCheck", DistinguishedName)).RequestID;
                    break;
                case EditContainerAction.Restore:
                    requestID = this.Connection.Query<AsyncOperationResult>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("CheckOut/{0}/Rollback", DistinguishedName)).RequestID;
                    break;
                case EditContainerAction.BlockGPOInheritance:
                    // Block and unblock differ only in the boolean body POSTed to the same
                    // endpoint. GetBlockGPOInheritance reads that endpoint back as a string.
                    this.Connection.Query(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ContainerBlockGPOInheritance/{0}", DistinguishedName), "POST", true);
                    break;
                case EditContainerAction.UnBlockGPOInheritance:
                    this.Connection.Query(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ContainerBlockGPOInheritance/{0}", DistinguishedName), "POST", false);
                    break;
                case EditContainerAction.GetBlockGPOInheritance:
                    string isBlocked = this.Connection.Query<string>(CMGPIInterfaces.EditorialMan, ServiceConnection.MakeAction("ContainerBlockGPOInheritance/{0}", DistinguishedName));
                    this.WriteObject(isBlocked);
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
