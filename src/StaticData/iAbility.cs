namespace StaticData
{
	public struct iAbility
	{
		/// <summary>
		/// Row key; the int fields after it are per-ability tuning numbers.
		/// </summary>
		public int  ID;
		public int 	UseSealNumBase;		// 캐릭터 진화 이전 사용할 수 있는 일반 연마석 양
		public int 	UseSealNumUpgrade;	// 캐릭터 진화 이후 사용할 수 있는 특수 연마석 양
		public int	BasePoint;			// 기본에 증가하는 수치
		public int 	UpdradePoint;		// 연마에 증가하는 수치
		public int 	MaxPoint;			// 무기 강화 최종 지점 수치
		public int 	GoldType;			// 연마성공시 증가하는 코인양( 0 -> 없음 / 100 -> 선형적 증가 / 1000 -> 지수적 증가)

        public string NameCode;			// 어빌리티 이름코드
		public string DescCode;			// 어빌리티 설명코드
		public string IconName;			// 어빌리티 이미지 에셋번들명
	}
}
