/*
 * Static data row: an ID, a Situation number, a subtype and a pattern string.
 */
namespace StaticData
{
	public struct iSpeechEvent
	{
		public int ID;
		public int Situation;
		public int SubType;
		public string Pattern;
	}
}
