/*
 * Revokes a role by sending DELETE, either to the forms-auth Roles/{login}/{role} path or, when an
 * item distinguished name is given, to the objects service Roles/{item}/{login}/{role} path.
 * Unlike GrantRole, no provider is sent.
 */
using BriteLix;
using System.Management.Automation;

namespace CMGPIPS.AccessControl
{
    [Cmdlet(VerbsSecurity.Revoke, "CMRole")]
    public class RevokeRole : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string UserLogin { get; set; }

        [Parameter(Mandatory = true)]
        public string Role { get; set; }

        [Parameter]
        public string ItemDistinguishedName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // A whitespace-only item name counts as absent, as in GrantRole.
            if (string.IsNullOrWhiteSpace(ItemDistinguishedName))
                this.Connection.Query(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("Roles/{0}/{1}", UserLogin, Role), "DELETE");
            else
                this.Connection.Query(CMGPIInterfaces.ObjectsMan, ServiceConnection.MakeAction("Roles/{0}/{1}/{2}", ItemDistinguishedName, UserLogin, Role), "DELETE");
        }
    }
}
