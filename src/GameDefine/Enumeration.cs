namespace GameDefine
{
	/// <summary>
	/// Starts at 1, so default zero is not a job; 9 is DarkKnight in eArmyType.
	/// </summary>
	public enum eJobType
	{
		SkullWarrior		= 1,		// 해골전사
		Mummy				= 2,		// 미라
		FrozenCorpse		= 3, 		// 동사자

		Dragon				= 4,		// 드래곤
		Golem				= 5,		// 골렘
		Dracula				= 6,		// 드라큘라

		NineFox				= 7,		// 구미호
		Succubus			= 8,		// 서큐버스
		DarkWarrior			= 9,		// 어둠의 기사
		
		WolfMan				= 10,		// 늑대인간
		Minotaurus			= 11,		// 미노타우르스
		Ghost				= 12,		// 유령

		Witch				= 13,		// 마녀
		DevilMerchant		= 14,		// 악마상인	
 		MushroomMan			= 15,		// 버섯돌이
	}
	
	public enum eSpeechSituation
	{
		Evolution			= 1,		// 진화 후
		FirstStage			= 2,		// 리서치(+오버)구매 후 첫 스테이지
		AfterRebirth		= 3,		// 환생 구매 진행 후
	}


	public enum eBuffType 
	{
		/// <summary>
		/// Values are implicit, so inserting a member changes every later number.
		/// </summary>
		None,
		
		Attack_Point,		// 추가 공격력 (integer)
		Attack_Percent,		// 공격력 증가 (%)
		
		Health_Point,		// 체력 증가 (integer)
		Health_Percent,		// 체력 증가 (%)
		
		Critical_Percent,	// 치명타 증가 (%)
		Critical_Damage,	// 캐릭터 치명타 피해량 증가
		
		Avoid_Percent,		// 회피 증가 (%)
		
		EnemyHealth_Percent,// 적 체력 증가 (%)
		
		ObtainGold_Percent,	// 골드 획득량 증가 (%)

		// Skill 이펙트 적용
		AttackSpeed,		// 메인 캐릭터 공격 속도 증가 (%)
		HealthRegen,		// 메인 캐릭터 체력 재생 (%)
		ColleagueLvAdd,		// 아군 캐릭터 레벨 +
		StormSword,			// 스톰 블레이드 : 한칼에 일반 몬스터 처치.
		EnemyAttackDown, 	// 적 캐릭터 공격력 감소

		FinalDamageIncrease,// 최종 공격력 추가 증가 (%).
		ArmyAttackSpeed, 	// 병영 캐릭터 공격 속도 (%).
		Heal,				// 캐릭터 회색 체력 증가량 (%).
		EnemySwoon,			// 적 캐릭터 기절 (total_msec).
		Meteo,				// 메테오 (damage).
		RobCoin,			// 코인 강탈 (percent).
		DamageBuff,			// 적에게 가하는 데미지 증가 (%).
		ArmySelfAttackSpeed,// 병영 자체 공격 속도(%).
		BossHPDecrease,		// 돈폭, 보스 몬스터에게 주는 피해량 증가(%).
		AtOnceDeath,		// 즉사 (percent).
		RobAlarm,			// 25: skill, enemy-targeting (UISkillButton); its clip stops when it ends.
		AtOnceAttack,		// 26: skill; when it ends the ally holding it attacks at once.
		Poison,				// 27: skill, enemy-targeting (UISkillButton).

		/// <summary>
		/// Must stay last: it equals the number of members before it, 28, counting None.
		/// </summary>
		Count
	}

	/// <summary>
	/// Rows of the ability table, the index into Define._abilityLv. Only the rows the code names
	/// are listed; row 12 is the one the upgrade reports as "TimePosion".
	/// </summary>
	public enum eAbilityType
	{
		WeaponCost			= 10,		// evolution cost cut (%)
		IncreaseKeepTime	= 12,		// skill duration (%)
	}

	public enum eGameMode
	{
		Normal				= 0,
		Ranking				= 1,
	}

	public enum eItemKind
	{
		/// <summary>
		/// Quest is 0 here but 100 in eItemType; the two enums are not interchangeable.
		/// </summary>
		Quest				= 0,
		Ring				= 1,
		Neck				= 2,
		Consume				= 3,
	}

	public enum eItemType
	{
		EnemyKillCoin		= 0,
		Accessory			= 1,
		Seal				= 2,
		Stone				= 3,

		/// <summary>
		/// Values 4 to 19 and 27 to 99 are unassigned.
		/// </summary>
		Seoul01				= 20,
		Seoul02				= 21,
		Seoul03				= 22,
		Seoul04				= 23,
		Seoul05				= 24,
		Seoul06				= 25,
		Seoul07				= 26,

		Quest				= 100,
	}

	public enum eMissionType
	{
		KillEnemy			= 0,
		CollectItem			= 1,
	}

	public enum eRewardType
	{
		/// <summary>
		/// Stone is 2 and Seal is 3 here, the reverse of eWingBuyCostType.
		/// </summary>
		GoldPercent			= 0,
		CharacterGacha		= 1,
		Stone				= 2,
		Seal				= 3,
	}

	public enum eSaveType
	{
		None				= 0,
		LvUp				= 1,
		AbilityUp			= 2,
	}

	public enum eTYPE_OS
	{
		ANDROID				= 0,
		IOS					= 1,
	}

	public enum eWingBuyCostType
	{
		/// <summary>
		/// Seal is 0 and Stone is 1 here, unlike eRewardType and eItemType.
		/// </summary>
		Seal				= 0,
		Stone				= 1,
	}
}
