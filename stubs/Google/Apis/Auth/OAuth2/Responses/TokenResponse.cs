// Stand-in for Google.Apis.Auth.OAuth2.Responses.TokenResponse: the access token of a signed-in account.
namespace Google.Apis.Auth.OAuth2.Responses
{
    public class TokenResponse
    {
        public string AccessToken { get; set; }
        public string TokenType { get; set; }
    }
}
