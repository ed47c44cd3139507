/*
 * Registers tiered Play Games achievements, each with a target count, the id of its next tier and
 * a display name, then reads progress back from the service. Instance is set in Awake, so it stays
 * null until an object with this component wakes. Start fills both dictionaries, whose Add throws
 * on a repeated id, so it must run only once per component. Start then calls
 * LoadAchievementFromHost, which turns each registered id's percent progress into a count.
 * IncrementAchievement sends progress to the service, and ResetAchievement zeroes the steps of
 * every registered id.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour {

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AchievementManager Instance
	{
		get {return m_instance;}
	}

	public const string Collect5000Gold = "ACHIEVEMENT_ID_GOLD_1";

	public const string arrivedonthe50thfloor = "ACHIEVEMENT_ID_FLOOR_1";

	public const string Inheritto1times = "ACHIEVEMENT_ID_INHERIT_1";

	public const string Evolution5times = "ACHIEVEMENT_ID_EVOLUTION_1";

	public const string Dieonetime = "ACHIEVEMENT_ID_DIE_1";

	public const string colleagues2tocollect = "ACHIEVEMENT_ID_COLLEAGUES_1";

	public const string Collect1colleaguesat5Lv = "ACHIEVEMENT_ID_LV5_COLLEAGUES_1";

	static AchievementManager m_instance;

	bool m_isLogined;


	public AchievementManager () {
	}

	/// <summary>
	/// Describes one tier. point is the target count, and child is the next tier's id, or null for
	/// the last tier. current is the count derived from server progress, and complete becomes 1
	/// once progress reaches 100 percent.
	/// </summary>
	struct iAchievement
	{
		public string idnr;
		public string child;
		public int point;
		public int current;
		public int complete;
	}

	Dictionary<string, iAchievement> m_arrAchievement = new Dictionary<string, iAchievement>();

	/// <summary>
	/// 도전과제 이름 값. 별 의미 없음
	/// </summary>
	Dictionary<string, string> m_arrName = new Dictionary<string, string>();

	void Awake()
	{
		m_instance = this;
	}

	void Start () {
		// Each chain links a tier to the next through child, ending with null.
		AddAchievement(Collect5000Gold, 5000, "ACHIEVEMENT_ID_GOLD_2");
		AddAchievement("ACHIEVEMENT_ID_GOLD_2", 10000, "ACHIEVEMENT_ID_GOLD_3");
		AddAchievement("ACHIEVEMENT_ID_GOLD_3", 100000, "ACHIEVEMENT_ID_GOLD_4");
		AddAchievement("ACHIEVEMENT_ID_GOLD_4", 1000000, "ACHIEVEMENT_ID_GOLD_5");
		AddAchievement("ACHIEVEMENT_ID_GOLD_5", 10000000, null);
		
		m_arrName.Add(Collect5000Gold, "5000 gold");
		m_arrName.Add("ACHIEVEMENT_ID_GOLD_2", "10000 gold");
		m_arrName.Add("ACHIEVEMENT_ID_GOLD_3", "100000 gold");
		m_arrName.Add("ACHIEVEMENT_ID_GOLD_4", "1000000 gold");
		m_arrName.Add("ACHIEVEMENT_ID_GOLD_5", "10000000 gold");

		AddAchievement(arrivedonthe50thfloor, 50, "ACHIEVEMENT_ID_FLOOR_2");
		AddAchievement("ACHIEVEMENT_ID_FLOOR_2", 100, "ACHIEVEMENT_ID_FLOOR_3");
		AddAchievement("ACHIEVEMENT_ID_FLOOR_3", 500, "ACHIEVEMENT_ID_FLOOR_4");
		AddAchievement("ACHIEVEMENT_ID_FLOOR_4", 1000, "ACHIEVEMENT_ID_FLOOR_5");
		AddAchievement("ACHIEVEMENT_ID_FLOOR_5", 3000, null);

		m_arrName.Add(arrivedonthe50thfloor, "50th floor");
		m_arrName.Add("ACHIEVEMENT_ID_FLOOR_2", "100th floor");
		m_arrName.Add("ACHIEVEMENT_ID_FLOOR_3", "500th floor");
		m_arrName.Add("ACHIEVEMENT_ID_FLOOR_4", "100th floor");
		m_arrName.Add("ACHIEVEMENT_ID_FLOOR_5", "300th floor");

		AddAchievement(Inheritto1times, 1, "ACHIEVEMENT_ID_INHERIT_2");
		AddAchievement("ACHIEVEMENT_ID_INHERIT_2", 5, "ACHIEVEMENT_ID_INHERIT_3");
		AddAchievement("ACHIEVEMENT_ID_INHERIT_3", 10, "ACHIEVEMENT_ID_INHERIT_4");
		AddAchievement("ACHIEVEMENT_ID_INHERIT_4", 30, "ACHIEVEMENT_ID_INHERIT_5");
		AddAchievement("ACHIEVEMENT_ID_INHERIT_5", 100, null);

		m_arrName.Add(Inheritto1times, "inherit 1");
		m_arrName.Add("ACHIEVEMENT_ID_INHERIT_2", "inherit 5");
		m_arrName.Add("ACHIEVEMENT_ID_INHERIT_3", "inherit 10");
		m_arrName.Add("ACHIEVEMENT_ID_INHERIT_4", "inherit 30");
		m_arrName.Add("ACHIEVEMENT_ID_INHERIT_5", "inherit 100");

		AddAchievement(Evolution5times, 5, "ACHIEVEMENT_ID_EVOLUTION_2");
		AddAchievement("ACHIEVEMENT_ID_EVOLUTION_2", 10, "ACHIEVEMENT_ID_EVOLUTION_3");
		AddAchievement("ACHIEVEMENT_ID_EVOLUTION_3", 30, "ACHIEVEMENT_ID_EVOLUTION_4");
		AddAchievement("ACHIEVEMENT_ID_EVOLUTION_4", 100, null);

		m_arrName.Add(Evolution5times, "Evolution 5");
		m_arrName.Add("ACHIEVEMENT_ID_EVOLUTION_2", "Evolution 10");
		m_arrName.Add("ACHIEVEMENT_ID_EVOLUTION_3", "Evolution 30");
		m_arrName.Add("ACHIEVEMENT_ID_EVOLUTION_4", "Evolution 100");

		AddAchievement(Dieonetime, 1, "ACHIEVEMENT_ID_DIE_2");
		AddAchievement("ACHIEVEMENT_ID_DIE_2", 5, "ACHIEVEMENT_ID_DIE_3");
		AddAchievement("ACHIEVEMENT_ID_DIE_3", 10, "ACHIEVEMENT_ID_DIE_4");
		AddAchievement("ACHIEVEMENT_ID_DIE_4", 30, "ACHIEVEMENT_ID_DIE_5");
		AddAchievement("ACHIEVEMENT_ID_DIE_5", 100, null);

		m_arrName.Add(Dieonetime, "Die 1");
		m_arrName.Add("ACHIEVEMENT_ID_DIE_2", "Die 5");
		m_arrName.Add("ACHIEVEMENT_ID_DIE_3", "Die 10");
		m_arrName.Add("ACHIEVEMENT_ID_DIE_4", "Die 30");
		m_arrName.Add("ACHIEVEMENT_ID_DIE_5", "Die 100");

		AddAchievement(colleagues2tocollect, 2, "ACHIEVEMENT_ID_COLLEAGUES_2");
		AddAchievement("ACHIEVEMENT_ID_COLLEAGUES_2", 5, "ACHIEVEMENT_ID_COLLEAGUES_3");
		AddAchievement("ACHIEVEMENT_ID_COLLEAGUES_3", 10, "ACHIEVEMENT_ID_COLLEAGUES_4");
		AddAchievement("ACHIEVEMENT_ID_COLLEAGUES_4", 15, null);

		m_arrName.Add(colleagues2tocollect, "2 colleagues collect");
		m_arrName.Add("ACHIEVEMENT_ID_COLLEAGUES_2", "5 colleagues collect");
		m_arrName.Add("ACHIEVEMENT_ID_COLLEAGUES_3", "10 colleagues collect");
		m_arrName.Add("ACHIEVEMENT_ID_COLLEAGUES_4", "15 colleagues collect");

		AddAchievement(Collect1colleaguesat5Lv, 1, "ACHIEVEMENT_ID_LV5_COLLEAGUES_2");
		AddAchievement("ACHIEVEMENT_ID_LV5_COLLEAGUES_2", 3, "ACHIEVEMENT_ID_LV5_COLLEAGUES_3");
		AddAchievement("ACHIEVEMENT_ID_LV5_COLLEAGUES_3", 10, null);

		m_arrName.Add(Collect1colleaguesat5Lv, "Collect 1 Lv5 Army");
		m_arrName.Add("ACHIEVEMENT_ID_LV5_COLLEAGUES_2", "Collect 5 Lv5 Army");
		m_arrName.Add("ACHIEVEMENT_ID_LV5_COLLEAGUES_3", "Collect 10 Lv5 Army");

		LoadAchievementFromHost();
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	/// <summary>
	/// Only the server steps are zeroed; the local current and complete values stay as they were.
	/// </summary>
	public void ResetAchievement()
	{
		foreach (var achie in m_arrAchievement) {
			Prime31.PlayGameServices.setAchievementSteps(achie.Key, 0);
		}
	}

	/// <summary>
	/// Reports progress to Play Games: isSet gives the running total as the step count, otherwise
	/// value is added to the steps there.
	/// </summary>
	public void IncrementAchievement(string strID, int value, bool isSet = false)
	{
		if(isSet)
			Prime31.PlayGameServices.setAchievementSteps(strID, value);
		else
			Prime31.PlayGameServices.incrementAchievement(strID, value);
	}

	#region things to manage achievements

	/// <summary>
	/// add new achievement
	/// </summary>
	void AddAchievement(string strID, int end, string child)
	{
		iAchievement achievement = new iAchievement();
		achievement.idnr = strID;
		achievement.point = end;
		achievement.child = child;
		achievement.current = 0;
		achievement.complete = 0;
		
		m_arrAchievement.Add(strID, achievement);
	}
	#endregion

	#region Game Center Manager event listeners

	/// <summary>
	/// For checking all achievement's current state.
	/// </summary>
	void LoadAchievementFromHost()
	{
		// Without a sign-in, nothing is read and every tier keeps current and complete at 0.
		if(GameDefine.Define.Instance.isSignedGameCenter() == false) return;

		List<Prime31.GPGAchievementMetadata> arrAchievements = Prime31.PlayGameServices.getAllAchievementMetadata();

		foreach (var achievement in arrAchievements) {
			// Metadata for ids that were not registered in Start is ignored.
			if(m_arrAchievement.ContainsKey(achievement.achievementId))
			{
				// iAchievement is a struct, so the entry is copied, changed and then written back;
				// changing only the copy would leave the dictionary as it was.
				iAchievement stored = m_arrAchievement[achievement.achievementId];
				stored.current = GetProgress(stored, achievement.progress);
				stored.complete = (achievement.progress >= 100.0d) ? 1 : 0;
				if(achievement.progress > 0.0d)
				{
				}
				m_arrAchievement[achievement.achievementId] = stored;
			}
		}
	}

	#endregion

	/// <summary>
	/// Converts a percentage into a share of the tier's target, truncated; for example, point 5000
	/// at 40.0 percent gives 2000. It returns 0 when the text form of progress cannot be parsed
	/// back as a double.
	/// </summary>
	int GetProgress(iAchievement db, double progress)
	{
		string strtemp = progress.ToString();
		double _getprogress;
		bool bTry = double.TryParse(strtemp, out _getprogress);
		if(bTry == false)
		{
			return 0;
		}
		int current = db.current;
		current = (int)(db.point * (progress * 0.01));

		return current;
	}


}
