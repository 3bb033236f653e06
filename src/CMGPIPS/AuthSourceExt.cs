/*
 * Converts an AuthSource value to the matching AuthenticationProvider; only ActiveDirectory and
 * AzureAD are mapped, and any other value throws NotImplementedException.
 */
using BriteLix.Tools;

namespace CMGPIPS
{
    public static class AuthSourceExt
    {
        public static AuthenticationProvider ToAuthenticationProvider(this AuthSource authSource)
        {
            switch (authSource)
            {
                case AuthSource.ActiveDirectory:
                    return AuthenticationProvider.ActiveDirectory;
                case AuthSource.AzureAD:
                    return AuthenticationProvider.AzureAD;
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
