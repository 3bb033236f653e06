/*
 * Grants a role to a user. With no item distinguished name, it posts a service-wide UserRole to
 * the forms-auth service. With one, it wraps the same role in a ControlledItemUserRole and posts
 * it to the objects service, scoping the grant to that item.
 */
using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;

namespace CMGPIPS.AccessControl
{
    [Cmdlet(VerbsSecurity.Grant, "CMRole")]
    public class GrantRole : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string UserLogin { get; set; }

        [Parameter(Mandatory = true)]
        public string Role { get; set; }

        [Parameter]
        public string ItemDistinguishedName { get; set; }

        /// <summary>
        /// Not mandatory, so when unset it holds the enum's first value, ActiveDirectory, and that
        /// provider is sent.
        /// </summary>
        [Parameter]
        public AuthSource AuthSource { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // A whitespace-only name counts as absent and selects the service-wide grant.
            if (string.IsNullOrWhiteSpace(ItemDistinguishedName))
                this.Connection.Query(CMGPIInterfaces.FormsAuth, "Roles", "POST", body: new UserRole()
                {
                    Login = UserLogin,
                    Role = Role,
                    Provider=this.AuthSource.ToAuthenticationProvider()
                });
            else
                this.Connection.Query(CMGPIInterfaces.ObjectsMan, "Roles", "POST", body: new ControlledItemUserRole()
                {
                    ItemUserRole = new UserRole()
                    {
                        Login = UserLogin,
                        Role = Role,
                        Provider = this.AuthSource.ToAuthenticationProvider()
                    },
                    DistinguishedName = ItemDistinguishedName
                });
        }
    }
}
