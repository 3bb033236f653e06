/*
 * Asks the migration manager for the settings catalog entry that matches a group policy setting.
 * The scope, policy path and setting name are posted, and the single match is written out.
 */
using BriteLix;
using BriteLix.Interfaces;
using CMGPIPS.Licensing;
using System.Management.Automation;

namespace CMGPIPS.Migration
{
    [Cmdlet(VerbsCommon.Find, "CMSettingsCatalogSetting")]
    public class FindSettingsCatalogSetting : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public GPOSettingScopes Scope { get; set; }
        [Parameter(Mandatory = true)]
        public string PolicyPath { get; set; }
        [Parameter(Mandatory = true)]
        public string PolicySettingName { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            IntuneSettingDescription match = Connection.Query<IntuneSettingDescription>(CMGPIInterfaces.MigrationMan,
                ServiceConnection.MakeAction("IntuneSetting"), "POST",
                new GPOSettingDescription()
                {
                    Scope = (Scope == GPOSettingScopes.Computer) ? "Machine" : "User",
                    PolicyPath = PolicyPath,
                    PolicySettingName = PolicySettingName
                });

            WriteObject(match);
        }
    }
}
