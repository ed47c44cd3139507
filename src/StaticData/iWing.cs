/*
 * Describes a wing with a cost and five buff slots, with cost and points held as AntiHackInt and
 * AntiHackIntArray.
 */
using UnityEngine;

namespace StaticData {
	public class iWing {
		public int ID;
		public int CostType;
		public string NameCode;
		public string Icon;
		public AntiHackInt Cost;
		public int[] BuffType;
		public AntiHackIntArray BuffPoint;
		public iWing() {
			Cost = new AntiHackInt(0);
			BuffType = new int[5];
			BuffPoint = new AntiHackIntArray(5);
		}
	}
}
