/*
 * Numbers Intune platforms from 0 to 7. Unknown is 0, so an unset value reads as Unknown.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace BriteLix.Interfaces
{
    public enum IntunePlatformType
    { 
        Unknown = 0,
        AndroidDeviceAdministrator = 1,
        AndroidAOSP = 2,
        AndroidEnterprise = 3,
        IOS = 4,
        MACOS = 5,
        Windows81AndLater = 6,
        Windows10AndLater = 7
    }
}
