using BriteLix;
using System.Management.Automation;
using imp_cur_cont = BriteLix.Interfaces.UserContext;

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
            imp_cur_cont context;

            if (string.IsNullOrWhiteSpace(UserLogin))
                context = this.Connection.Query<imp_cur_cont>(CMGPIInterfaces.FormsAuth, "Context", "GET");
            else if (Provider.HasValue)
                context = this.Connection.Query<imp_cur_cont>(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("Context/{0}/{1}", UserLogin, Provider), "GET");
            else
                context = this.Connection.Query<imp_cur_cont>(CMGPIInterfaces.FormsAuth, ServiceConnection.MakeAction("Context/{0}", UserLogin), "GET");

            this.WriteObject(context);
        }
    }
}
