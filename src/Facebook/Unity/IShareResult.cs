/*
 * Extends IResult with the post ID string that a share result carries.
 */
namespace Facebook.Unity
{
	public interface IShareResult : IResult
	{
		string PostId { get; }
	}
}
