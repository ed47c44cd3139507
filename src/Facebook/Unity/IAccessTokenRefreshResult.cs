/*
 * Adds an AccessToken to the common IResult fields for a token-refresh result.
 */
namespace Facebook.Unity
{
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
