// Stand-in for Google.GData.Client.RequestSettings: the application name and the access token of a
// signed-in account (see LocalAccounts), for the GData contacts stand-in.
namespace Google.GData.Client
{
    public class RequestSettings
    {
        public RequestSettings(string p_ApplicationName, string p_AccessToken)
        {
            AccessToken = p_AccessToken;
        }

        /// <summary>Signs in with ClientLogin (see LocalAccounts.SignIn); requests fail when it did not.</summary>
        public RequestSettings(string p_ApplicationName, string p_User, string p_Password)
        {
            string strFolder = LocalAccounts.SignIn(p_User, p_Password);
            AccessToken = strFolder == null ? null : LocalAccounts.Issue(strFolder);
        }

        public bool AutoPaging { get; set; }
        internal string AccessToken { get; private set; }
    }
}
