/*
 * Two providers: ActiveDirectory is 0 and the default, AzureAD is 1.
 */
namespace BriteLix.Tools
{
    public enum AuthenticationProvider
    {
        ActiveDirectory = 0,
        AzureAD = 1
    }
}
