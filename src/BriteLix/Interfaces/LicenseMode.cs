/*
 * Undefined is -1, so default(LicenseMode) is Demo, not Undefined.
 */
namespace BriteLix.Interfaces
{
    public enum LicenseMode
    {
        Undefined = -1,
        Demo = 0,
        Timed = 1,
        NFR = 2,
        Customer = 3,
        Unlimited = 4
    }
}
