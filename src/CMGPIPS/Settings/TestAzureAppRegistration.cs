/*
 * Defines Test-CMAzureAppRegistration, which asks the service to check the app registration for
 * one tenant by posting the material to Tenants/{TenantId}/Test on the DomainsMan interface.
 */
using System.Management.Automation;
using System.Runtime.Serialization.Json;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsDiagnostic.Test, "CMAzureAppRegistration")]
    public class TestAzureAppRegistration : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string TenantId { get; set; }

        [Parameter(Mandatory = true)]
        public string AppId { get; set; }

        [Parameter(Mandatory = true)]
        public string SecretValue { get; set; }

        [Parameter(Mandatory = true)]
        public string SecretId { get; set; }


        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Unlike in Set-CMIntuneSettings, PrimaryDomain is not set here and keeps its default
            // value.
            var material = new AppRegistrationMaterial()
            {
                TenantId = TenantId,
                AppId = AppId,
                SecretValue = SecretValue,
                SecretId = SecretId,
            };

            // The query result is not read, and nothing is written to the pipeline.
            Connection.Query(BriteLix.CMGPIInterfaces.DomainsMan,
                ServiceConnection.MakeAction("Tenants/{0}/Test", TenantId),
                BriteLix.ServiceConnection.POST,
                material);
        }
    }
}
