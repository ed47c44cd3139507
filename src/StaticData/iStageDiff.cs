/*
 * Static data row that pairs a stageNo with float attack and hp values.
 */
namespace StaticData
{
	public struct iStageDiff
	{
		public int stageNo;
		public float att;
		public float hp;
	}
}
