/*
 * Defines Set-CMSMTPSettings, which reads SMTP settings from a JSON file and posts them to the
 * SettingsMan interface.
 */
using System;
using System.IO;
using System.Management.Automation;
using System.Runtime.Serialization.Json;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
    [Cmdlet(VerbsCommon.Set, "CMSMTPSettings")]
    public class SetSMTPSettings : CMCmdlet
    {
        [Parameter(Mandatory = true)]
        public String SMTPSettingsPath;

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The path is resolved against the current PowerShell location rather than the process
            // working directory. OpenRead throws if the file is missing.
            using (var fs = File.OpenRead(GetUnresolvedProviderPathFromPSPath(SMTPSettingsPath)))
            {
                var serializer = new DataContractJsonSerializer(typeof(SMTPSettings));
                // Malformed JSON makes ReadObject throw before any request is sent. The post runs
                // inside the using block, so the file stays open until the post returns.
                var settings = serializer.ReadObject(fs) as SMTPSettings;

                Connection.Query(BriteLix.CMGPIInterfaces.SettingsMan,
                    "SMTPSettgins",
                    BriteLix.ServiceConnection.POST,
                    settings);
            }
        }
    }
}
