/*
 * Extends IResult with the AccessToken that a login result carries.
 */
namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
