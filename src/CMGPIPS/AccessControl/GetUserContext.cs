/*
 * Fetches one user context from the forms-auth service and writes it. With no login it queries the
 * plain Context path; with a login it queries that user's context, optionally qualified by
 * provider in the path.
 */
using BriteLix;
using System.Management.Automation;
using BriteLix.Interfaces;

namespace CMGPIPS.AccessControl
{
    [Cmdlet(VerbsCommon.Get, "CMUserContext")]
    public class GetUserContext : CMCmdlet
    {
        [Parameter]
        public string UserLogin { get; set; }

        [Parameter]
        public AuthProviderType? Provider { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            UserContext context;

            // A whitespace-only login counts as none, and Provider is then ignored. Example: login
            // user1 with Provider AzureAD gives Context/user1/AzureAD.
            if (string.IsNullOrWhiteSpace(UserLogin))
                context = this.Connection.Query<UserContext>(CMGPIInterfaces.FormsAuth, "Context", "GET");
            else if (Provider.HasValue)
                context = this.Connection.Query<UserContext>(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("Context/{0}/{1}", UserLogin, Provider), "GET");
            else
                context = this.Connection.Query<UserContext>(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("Context/{0}", UserLogin), "GET");

            this.WriteObject(context);
        }
    }
}
