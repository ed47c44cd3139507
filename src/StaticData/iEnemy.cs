namespace StaticData
{
	public struct iEnemy
	{
		/// <summary>
		/// Integer combat stats, plus string keys for name text and asset loading.
		/// </summary>
		public int ID;
		public int attPoint;				// 공격력
		public int HPPoint;					// HP
		public int DropItemID;				// 드랍아이템
		public int AppearanceType0;			// 등장패턴
		public int Type;					// 몬스터종류				

		public string NameCode;				// 이름코드
		public string PrefabsName;			// 프리팹이름
		public string AssetID;				// 에셋ID
	}
}
