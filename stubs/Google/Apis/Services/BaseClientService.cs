// Stand-in for Google.Apis.Services.BaseClientService: the base of the Drive, Calendar and People services,
// which here serve the signed-in account's folder of the local account root.
using Google.Apis.Auth.OAuth2;
using Google.Apis.Http;

namespace Google.Apis.Services
{
    public abstract class BaseClientService
    {
        public class Initializer
        {
            public UserCredential HttpClientInitializer { get; set; }
            public string ApplicationName { get; set; }
        }

        private readonly Initializer m_Initializer;

        protected BaseClientService(Initializer p_Initializer)
        {
            m_Initializer = p_Initializer ?? new Initializer();
            HttpClient = new ConfigurableHttpClient(this);
        }

        public string ApplicationName { get { return m_Initializer.ApplicationName; } }
        public ConfigurableHttpClient HttpClient { get; private set; }

        /// <summary>The account folder of the given access token, or else of the service's credential.</summary>
        internal string AccountFolder(string p_AccessToken = null)
        {
            UserCredential objCredential = m_Initializer.HttpClientInitializer;
            return LocalAccounts.FolderOfToken(p_AccessToken ?? (objCredential == null ? null : objCredential.Token.AccessToken));
        }
    }
}
