// Stand-in for Google.Apis.Auth.OAuth2.ClientSecrets (the application's OAuth client id and secret).
namespace Google.Apis.Auth.OAuth2
{
    public class ClientSecrets
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
