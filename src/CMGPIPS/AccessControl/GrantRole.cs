using BriteLix;
using BriteLix.Interfaces;
using System.Management.Automation;
using imp_usr_role = BriteLix.Interfaces.UserRole;
using imp_cont_role = BriteLix.Interfaces.ControlledItemUserRole;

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

        [Parameter]
        public AuthSource AuthSource { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            if (string.IsNullOrWhiteSpace(ItemDistinguishedName))
                this.Connection.Query(CMGPIInterfaces.FormsAuth, "Roles", "POST", body: new imp_usr_role()
                {
                    Login = UserLogin,
                    Role = Role,
                    Provider=this.AuthSource.ToAuthenticationProvider()
                });
            else
                this.Connection.Query(CMGPIInterfaces.ObjectsMan, "Roles", "POST", body: new imp_cont_role()
                {
                    ItemUserRole = new imp_usr_role()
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
