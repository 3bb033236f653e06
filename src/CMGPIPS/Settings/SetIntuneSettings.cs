/*
 * Defines Set-CMIntuneSettings, which either stores or removes the app registration for one
 * tenant. TenantId belongs to every parameter set. The intune set also requires the domain, app
 * and secret values, while Intune_disable needs only the Disable switch. Both branches address
 * Tenants/{TenantId} on the DomainsMan interface, using POST to store and DELETE to remove.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Set, "CMIntuneSettings")]
    public class SetIntuneSettings : CMCmdlet
    {
		[Parameter(Mandatory = true)]
		public string TenantId { get; set; }

		[Parameter(ParameterSetName = "intune", Mandatory = true)]
        public string PrimaryDomain { get; set; }

        [Parameter(ParameterSetName = "intune", Mandatory = true)]
        public string AppId { get; set; }

        [Parameter(ParameterSetName = "intune", Mandatory = true)]
        public string SecretId { get; set; }

        [Parameter(ParameterSetName = "intune", Mandatory = true)]
        public string SecretValue { get; set; }

        [Parameter(ParameterSetName = "Intune_disable", Mandatory = true)]
        public SwitchParameter Disable { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // Disable is mandatory only in Intune_disable, so the switch alone decides the branch.
            if (Disable) Delete(); else Set();
        }

        private void Set()
        {
            // TenantId is sent both in the path and in the body.
            var material = new AppRegistrationMaterial()
            {
                PrimaryDomain = PrimaryDomain,
				TenantId = TenantId,
                AppId = AppId,
                SecretValue = SecretValue,
                SecretId = SecretId
            };

            Connection.Query(BriteLix.CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("Tenants/{0}", TenantId),
                BriteLix.ServiceConnection.POST,
                material);
        }

        /// <summary>
        /// Removal sends no body and writes nothing to the pipeline.
        /// </summary>
        private void Delete()
        {
            Connection.Query(BriteLix.CMGPIInterfaces.DomainsMan,
                 ServiceConnection.MakeAction("Tenants/{0}", TenantId),
                 BriteLix.ServiceConnection.DELETE);
        }
    }
}
