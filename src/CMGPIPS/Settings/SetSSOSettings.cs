/*
 * Defines Set-CMSSOSettings, which stores app registration material with one POST to
 * SAMLRegistration on the DomainsMan interface.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Set, "CMSSOSettings")]
    public class SetSSOSettings : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string TenantId { get; set; }

        [Parameter(Mandatory = true)]
        public string AppId { get; set; }

        [Parameter(Mandatory = true)]
        public string SecretId { get; set; }

        [Parameter(Mandatory = true)]
        public string SecretValue { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // All four inputs are mandatory, and PrimaryDomain is set to null explicitly.
            // PrimaryDomain is the one field that Set-CMIntuneSettings fills and this cmdlet
            // leaves empty.
            var material = new AppRegistrationMaterial()
            {
                PrimaryDomain = null,
                TenantId = TenantId,
                AppId = AppId,
                SecretId = SecretId,
                SecretValue = SecretValue
            };

            // Nothing is written to the pipeline; Get-CMSSOSettings reads the stored material
            // back.
            Connection.Query(BriteLix.CMGPIInterfaces.DomainsMan,
                "SAMLRegistration",
                BriteLix.ServiceConnection.POST,
                material);
        }
    }
}
