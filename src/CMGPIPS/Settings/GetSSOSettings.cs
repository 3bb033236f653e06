/*
 * Defines Get-CMSSOSettings, which reads the registration material stored under SAMLRegistration
 * on the DomainsMan interface and writes it as one object. This is the same action that
 * Set-CMSSOSettings posts to.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Get, "CMSSOSettings")]
    public class GetSSOSettings : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var material = Connection.Query<AppRegistrationMaterial>(BriteLix.CMGPIInterfaces.DomainsMan,
                "SAMLRegistration",
                BriteLix.ServiceConnection.GET);

            WriteObject(material);
        }
    }
}
