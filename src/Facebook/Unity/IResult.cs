namespace Facebook.Unity
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Interface that represents result of an async request.
	/// </summary>
	public interface IResult
	{
		/// <summary>
		/// Error message if any.
		/// </summary>
		string Error { get; }

		/// <summary>
		/// Dictionary representing the result.
		/// </summary>
		IDictionary<string, object> ResultDictionary { get; }

		/// <summary>
		/// Raw result.
		/// </summary>
		string RawResult { get; }

		/// <summary>
		/// Returns true if there was a cancellation.
		/// </summary>
		bool Cancelled { get; }
	}
}
