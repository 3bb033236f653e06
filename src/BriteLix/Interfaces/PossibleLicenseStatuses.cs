/*
 * License states numbered 0 to 2. Valid is 0, so an unset status reads as Valid.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace BriteLix.Interfaces
{
    public enum PossibleLicenseStatuses
    {
        Valid = 0,
        Expired = 1,
        SystemBlocked = 2
    }
}
