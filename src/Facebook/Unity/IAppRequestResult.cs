/*
 * Extends IResult with a request ID string and an enumerable of To strings.
 */
namespace Facebook.Unity
{
	using System.Collections.Generic;

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }

		IEnumerable<string> To { get; }
	}
}
