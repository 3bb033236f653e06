/*
 * Identity source a role grant names, converted through ToAuthenticationProvider.
 */
namespace CMGPIPS
{
    public enum AuthSource
    {
        ActiveDirectory,
        AzureAD
    }
}
