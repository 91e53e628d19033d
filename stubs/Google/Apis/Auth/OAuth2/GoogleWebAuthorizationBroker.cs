// Stand-in for Google.Apis.Auth.OAuth2.GoogleWebAuthorizationBroker: instead of Google's browser sign-in,
// the account is signed in when its folder exists under the local account root (see LocalAccounts).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;

namespace Google.Apis.Auth.OAuth2
{
    public static class GoogleWebAuthorizationBroker
    {
        /// <summary>
        /// Signs the user in and stores the token in the data store (as the real broker does). An unknown
        /// account gives a faulted task, so Result throws an AggregateException around a GoogleApiException.
        /// </summary>
        public static Task<UserCredential> AuthorizeAsync(ClientSecrets p_ClientSecrets, IEnumerable<string> p_Scopes,
            string p_User, CancellationToken p_CancellationToken, IDataStore p_DataStore = null)
        {
            return Task.Run(() =>
            {
                string strFolder = LocalAccounts.FolderOf(p_User);
                if (strFolder == null)
                    throw new GoogleApiException("oauth2", "Error:\"invalid_grant\", Description:\"No such account: " + p_User + "\", Uri:\"\"");
                TokenResponse objToken = new TokenResponse { AccessToken = LocalAccounts.Issue(strFolder), TokenType = "Bearer" };
                if (p_DataStore != null)
                    p_DataStore.StoreAsync(p_User, objToken).Wait();
                return new UserCredential(p_User, objToken, strFolder);
            }, p_CancellationToken);
        }

        public static Task ReauthorizeAsync(UserCredential p_UserCredential, CancellationToken p_CancellationToken)
        {
            if (p_UserCredential == null)
                return Task.FromException(new ArgumentNullException("userCredential"));
            return p_UserCredential.RefreshTokenAsync(p_CancellationToken);
        }
    }
}
