/*
 * Internal-only IResult extension that also exposes a callback ID string.
 */
namespace Facebook.Unity
{
	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}
}
