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

        public bool AutoPaging { get; set; }
        internal string AccessToken { get; private set; }
    }
}
