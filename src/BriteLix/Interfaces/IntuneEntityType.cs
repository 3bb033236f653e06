/*
 * Numbers the Intune entity kinds. SettingsCatalog is 0, so an unset field of this type holds
 * SettingsCatalog.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum IntuneEntityType
    {        
        SettingsCatalog = 0,
        AdministrativeTemplate = 1,
        Template = 2,
        ScriptPowershell = 3,
        ScriptShell = 4,
        ScriptCustomAttribute = 5
    }
}
