// Stand-in for Google.Apis.Auth.OAuth2.UserCredential: a signed-in account of the local account root.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2.Responses;

namespace Google.Apis.Auth.OAuth2
{
    public class UserCredential
    {
        private readonly string m_Folder;

        internal UserCredential(string p_UserId, TokenResponse p_Token, string p_Folder)
        {
            UserId = p_UserId;
            Token = p_Token;
            m_Folder = p_Folder;
        }

        public string UserId { get; private set; }
        public TokenResponse Token { get; private set; }

        /// <summary>Succeeds while the account's folder still exists.</summary>
        public Task<bool> RefreshTokenAsync(CancellationToken p_CancellationToken)
        {
            return Task.FromResult(Directory.Exists(m_Folder));
        }
    }
}
