/*
 * Defines Test-CMSMTPSettings, which loads SMTP settings from a JSON file the same way
 * Set-CMSMTPSettings does. It then posts them to TestEmail instead of storing them.
 */
using System;
using System.IO;
using System.Management.Automation;
using System.Runtime.Serialization.Json;
using BriteLix;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
	/// <summary>
	/// Протестировать SMTP-настройки
	/// </summary>
	[Cmdlet(VerbsDiagnostic.Test, "CMSMTPSettings")]
	public class TestSMTPSettings : CMCmdlet
	{
		[Parameter(Mandatory = true)]
		public String SMTPSettingsPath;

		protected override void ProcessRecord()
		{
			base.ProcessRecord();

			// A relative path resolves against the current PowerShell location.
			using (var fs = File.OpenRead(GetUnresolvedProviderPathFromPSPath(SMTPSettingsPath)))
			{
				var serializer = new DataContractJsonSerializer(typeof(SMTPSettings));
				var settings = serializer.ReadObject(fs) as SMTPSettings;

				// Nothing is written to the pipeline.
				Connection.Query(BriteLix.CMGPIInterfaces.SettingsMan,
					"TestEmail",
					BriteLix.ServiceConnection.POST,
					settings);
			}
		}
	}
}
