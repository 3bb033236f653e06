/*
 * Defines Test-CMSetup, which asks the SettingsMan interface whether the initial setup was
 * completed.
 */
using System.Management.Automation;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsDiagnostic.Test, "CMSetup")]
    public class TestSetup : CMCmdlet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The answer is read as a string and written unparsed, not converted to a Boolean.
            var processed = Connection.Query<string>(BriteLix.CMGPIInterfaces.SettingsMan,
                 "WasInitialSetupCompleted",
                 BriteLix.ServiceConnection.GET);

            WriteObject(processed);
        }
    }
}
