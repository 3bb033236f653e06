/*
 * Builds a migration record locally from a settings catalog name, an Intune setting ID and a
 * PowerShell object of values, without calling the service. The record has the MigrationData type
 * that Set-CMSettingsInSettingsCatalog takes as Settings.
 */
using System.Linq;
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Migration
{
    [Cmdlet(VerbsCommon.New, "CMSettingInSettingsCatalog")]
    public class NewSettingInSettingsCatalog : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public string SettingsCatalogDistinguishedName { get; set; }
        [Parameter(Mandatory = true)]
        public string IntuneSettingId { get; set; }
        [Parameter(Mandatory = true)]
        public PSObject Data { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            MigrationData md = new MigrationData()
            {
                SettingsCatalogDistinguishedName = SettingsCatalogDistinguishedName,
                IntuneSettingId = IntuneSettingId,
                Data = Data.Properties.Select(i =>
                     {
                         return new DataItem()
                         {
                             Name = i.Name,
                             Value = i.Value?.ToString()
                         };
                     }).ToArray()
            };

            WriteObject(md);
        }
    }
}
