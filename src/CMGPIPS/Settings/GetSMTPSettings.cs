/*
 * Defines Get-CMSMTPSettings, which reads the SMTP settings with one GET and writes them as one
 * SMTPSettings object.
 */
using System.Management.Automation;
using System.Runtime.Serialization.Json;
using BriteLix.Interfaces;

namespace CMGPIPS.Settings
{
	/// <summary>
	/// Получить настройки SMTP
	/// </summary>
	[Cmdlet(VerbsCommon.Get, "CMSMTPSettings")]
	public class GetSMTPSettings : CMCmdlet
	{
		protected override void ProcessRecord()
		{
			base.ProcessRecord();

			// Set-CMSMTPSettings posts to this same action string, letter for letter.
			var settings = Connection.Query<SMTPSettings>(BriteLix.CMGPIInterfaces.SettingsMan,
				"SMTPSettgins",
				BriteLix.ServiceConnection.GET);

			WriteObject(settings);
		}
	}
}
