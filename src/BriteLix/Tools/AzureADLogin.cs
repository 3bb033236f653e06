using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Linq;
namespace BriteLix.Tools
{
    public static class AzureADLogin
    {
        // The "User.Read" scope is used to read the user's basic profile
        private static readonly string[] _publicScopes = new string[] { "User.Read" };

        // Redirect URI is required so that MSAL returns an ID token
        private const string _redirectUri = "https://login.microsoftonline.com/common/oauth2/nativeclient";


        /// <summary>
        /// Tries silent, then Integrated Windows, then interactive login, and returns the ID token.
        /// Each async call blocks the calling thread.
        /// </summary>
        public static string GetAzureADToken(string tenantId, string appId)
        {
            AuthenticationResult authResult = null;

            var pcaOptions = new PublicClientApplicationOptions
            {
                ClientId = appId,
                TenantId = tenantId,
                RedirectUri = _redirectUri,
            };
            IPublicClientApplication pca = PublicClientApplicationBuilder.CreateWithApplicationOptions(pcaOptions).Build();

            IEnumerable<IAccount> accounts = pca.GetAccountsAsync().Result;

            // Silent login is tried only when exactly one account is cached. With zero or several
            // accounts it goes straight to Windows authentication.
            if (accounts.Count() == 1)
            {
                //if there is an ongoing account, then it is tried to log in to AAD silently
                try
                {
                    authResult = pca.AcquireTokenSilent(_publicScopes, accounts.Single()).ExecuteAsync().Result;
                }
                catch (Exception)
                {
                    //in case of exception it goes to next steps
                }
            }

            if (authResult == null)
            {
                //tyring to log in via Windows Authentication
                try
                {
                    authResult = pca.AcquireTokenByIntegratedWindowsAuth(_publicScopes).ExecuteAsync().Result;
                }
                catch (Exception)
                {
                    //in case of exception it goes to next step
                }

            }
            if (authResult == null)
            {
                //the last hope is UI authentication. But its results are only if 'Acquired Silently' and 'Acquired via Integrated Windows Authentication' did not work.
                //There can be a situation when the user can log in without UI step on logging devices via Windows Accounts, but it is not predictable and depends on tenant policies.
                authResult = pca.AcquireTokenInteractive(_publicScopes).ExecuteAsync().Result;
            }

            // Failures from the interactive step are not caught, so they reach the caller.
            return authResult.IdToken;
        }
    }
}
