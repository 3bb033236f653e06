/*
 * Posts a batch of migration records to the migration manager's Migration action. Each operation
 * result that comes back is written separately.
 */
using BriteLix;
using BriteLix.Interfaces;
using CMGPIPS.Licensing;
using System.Management.Automation;

namespace CMGPIPS.Migration
{
    [Cmdlet(VerbsCommon.Set, "CMSettingsInSettingsCatalog")]
    public class SetSettingsInSettingsCatalog : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public MigrationData[] Settings { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            // The object cast makes the whole Settings array go as a single payload argument.
            OperationResult[] result = Connection.Query<OperationResult[]>(CMGPIInterfaces.MigrationMan,
               ServiceConnection.MakeAction("Migration"), "POST", (object)Settings);

            foreach (OperationResult or in result)
                WriteObject(or);
        }
    }
}
