/*
 * Lists the two identity providers GetUserContext can put into its lookup path.
 */
using BriteLix.Interfaces;

namespace CMGPIPS.AccessControl
{
    public enum AuthProviderType { ActiveDirectory, AzureAD }
}
