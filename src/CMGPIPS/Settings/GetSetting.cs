/*
 * Defines Get-CMSettings, which reads one setting by name from the SettingsMan interface and
 * writes the returned string.
 */
using System;
using System.Management.Automation;
using System.Runtime.Serialization.Json;
using System.Security.AccessControl;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Get, "CMSettings")]
    public class GetSetting : CMCmdlet
    {
        /// <summary>
        /// Name is a public field; PowerShell binds fields marked with Parameter the same way it
        /// binds properties.
        /// </summary>
        [Parameter(Mandatory = true)]
        public String Name;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // Name fills Settings/{0}, the same path that Set-CMSettings posts a single value to.
            var result = this.Connection.Query<String>(BriteLix.CMGPIInterfaces.SettingsMan,
                BriteLix.ServiceConnection.MakeAction("Settings/{0}", Name),
                BriteLix.ServiceConnection.GET);

            WriteObject(result);    
        }
    }
}
