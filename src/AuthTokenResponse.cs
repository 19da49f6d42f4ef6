/// <summary>
/// Plain container for a status code and an OAuth token with its secret.
/// </summary>
public class AuthTokenResponse
{
	public string statusCode;
	public string oauth_token;
	public string oauth_token_secret;
}
