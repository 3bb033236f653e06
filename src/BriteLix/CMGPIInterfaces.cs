/*
 * Interface kinds are numbered from zero in declaration order, so inserting a member renumbers
 * every member after it.
 */
namespace BriteLix
{
	public enum CMGPIInterfaces
	{
		WinAuth = 0,
		FormsAuth,
		DomainsMan,
		ObjectsMan,
		SettingsMan,
		EditorialMan,
		ApprovalMan,
		StatisticsMan,
		AuditMan,
		LicensingMan,
		SearchMan,
		SamlAuth,
		MigrationMan,
	}
}
