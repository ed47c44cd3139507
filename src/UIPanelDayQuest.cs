/*
 * Tracks a daily quest of three counters plus a claim flag, stored as one encrypted int array in
 * PlayerPrefs. Static methods read the whole array, change one slot and write it back. Slots 15 to
 * 17 hold the reset date, so UpdateCheckResetDayQuest can wipe the array when the day changes.
 * Show fills the labels and enables the reward box, and opening the box hands off to the result
 * panel, which sets the claim flag.
 */
using UnityEngine;

public class UIPanelDayQuest : UIPanelBasic
{
	[SerializeField] private GameObject m_btnExit;
	
	[SerializeField] private GameObject m_btnBoxOpen;
	
	[SerializeField] private UILabel[] m_strContents;

	

	//plan index 15 ~ year,month,day, complete
	public enum eType{ Rebirth = 0, NormalQuest, Nuclear, Year = 15, Month,Day, isPrize}
	
	//일일퀘스트를 달성한 횟수별 
	//어차피 하루에 3회퀘스트가 모두 달성돼니 각각의 횟수 비교는 필요없을꺼 같다
	public const int TYPE1_PLANNUM = 1;
	/// <summary>
	/// Targets for slots 0, 1 and 2 in order; for example, ten normal quests fill slot 1.
	/// </summary>
	public const int TYPE2_PLANNUM = 10;
	public const int TYPE3_PLANNUM = 1;

	[SerializeField] private GameObject m_obGetComplete;
	
	// Use this for initialization
	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
		GameDefine.Define.Instance.AddClickEventListener(m_btnBoxOpen, onClickBoxOpen);
	}

	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
	}
	
	void Start()
	{

	}
	// Update is called once per frame
	void Update()
	{
		UpdateBackSpaceKey();
	}
	
	

	//일일 퀘스트 보여주기
	public void Show()
	{
		//현재 진행상황
		int[] arrProgress = ReadData();
		bool isComplete = isCompleteDayQuest(arrProgress);
		// The box opens only when all three targets are met and slot 18 is still zero, so a
		// claimed prize cannot be opened again.
		GameDefine.Define.Instance.SetButtonEnable(m_btnBoxOpen, isComplete && arrProgress[(int)eType.isPrize] == 0);
		m_obGetComplete.SetActive(arrProgress[(int)eType.isPrize] > 0);

		//만족됐으면 수정해주고
		for(int i=0; i<arrProgress.Length; ++i)
		{
			// Clamps counts to their target for display only, so 14 normal quests read as 10; the
			// clamped array is never written back.
			if(arrProgress[0] >= TYPE1_PLANNUM)
				arrProgress[0] = TYPE1_PLANNUM;
			
			if(arrProgress[1] >= TYPE2_PLANNUM)
				arrProgress[1] = TYPE2_PLANNUM;
			
			if(arrProgress[2] >= TYPE3_PLANNUM)
				arrProgress[2] = TYPE3_PLANNUM;
		}
		
		//내용을 멸종 넘어선 횟수가 달성조건이 아니다
		m_strContents[(int)eType.Rebirth].text = Localization.Get("DayQuest00", arrProgress[(int)eType.Rebirth]);
		m_strContents[(int) eType.NormalQuest].text = Localization.Get("DayQuest01", arrProgress[(int)eType.NormalQuest]);
		m_strContents[(int) eType.Nuclear].text = Localization.Get("DayQuest02",arrProgress[(int)eType.Nuclear]);


		m_strContents[(int)eType.Rebirth].color = (arrProgress[(int)eType.Rebirth] >= TYPE1_PLANNUM) ? Color.yellow : Color.white;
		m_strContents[(int) eType.NormalQuest].color = (arrProgress[(int) eType.NormalQuest] >= TYPE2_PLANNUM) ?  Color.yellow: Color.white;
		m_strContents[(int) eType.Nuclear].color = (arrProgress[(int) eType.Nuclear] >= TYPE3_PLANNUM) ? Color.yellow : Color.white;

		OnIn();
	}

	//버튼 닫기 
	void onClickExit(GameObject go)
	{
		OnOut();
	}
	
	//버튼 열기
	void onClickBoxOpen(GameObject go)
	{
		GameDefine.Define.Instance.SetButtonEnable(m_btnBoxOpen, false);
		
		//보상 보여주기 
		UIPanelDayQuestResult panel = GameRuns.Instance.GetPanel<UIPanelDayQuestResult>("PanelDayQuestResult");
		panel.Show();
		
		//이곳에 넣으면안됨
		OnOut();
	}

	
	//0: 반복 퀘스트, 1: 일일 퀘스트, 2: 핵융합 
	public static int GetDayQuestProgress(eType index)
	{
		int[] arrProgress = ReadData();
		return arrProgress[(int)index];
	}

	static float _CheckTimer = -30.0f;
	public static bool UpdateCheckResetDayQuest()
	{
		// Runs its body at most once per 30 seconds of real time; the timer starts at -30 so the
		// first call always checks.
		if(Time.realtimeSinceStartup - _CheckTimer >= 30)
		{
			_CheckTimer = Time.realtimeSinceStartup;
			if(!PlayerPrefs.HasKey("CggI_tXHmwoQAhBP"))
				WriteResetData();

			int[] arrProgress = ReadData();
			System.DateTime now = System.DateTime.Now;
			//하루가 바뀌면 Reset을 false로해준다 
			if(arrProgress[(int)eType.Year] != now.Year ||
			   arrProgress[(int)eType.Month] != now.Month ||
			   arrProgress[(int)eType.Day] != now.Day)
			{
				// On a new day the record is wiped unless all targets are met and the prize is
				// unclaimed; then the record is kept and the notice raised, so the reward is not
				// lost.
				if(!isCompleteDayQuest(arrProgress) || arrProgress[(int)eType.isPrize] > 0)
				{
					WriteResetData();
				}
				else //성공했는데 갱신하루가 지나면 리셋해준 의미가 없다
				{
					//노틱을달아준다
					UpdateCheckNotic();
				}
			}
		}
		return false;
	}


	//노틱을 체크해준다
	static void UpdateCheckNotic()
	{
		if(GameRuns.Instance.m_panelMain.m_obDayQuestNotic.activeSelf == false)
		{
			if(UIPanelDayQuest.GetDayQuestProgress(UIPanelDayQuest.eType.isPrize) == 0)
			{
				GameRuns.Instance.m_panelMain.m_obDayQuestNotic.SetActive(true);
			}
		}
	}
	
	//외부에서 호출해줘야할때
	public static void CheckNoticComplete()
	{
		int[] arrProgress = ReadData();
		if(isCompleteDayQuest(arrProgress))
		{
			UpdateCheckNotic();
		}
	}
	
	//달성여부를 체크한다
	public static bool isCompleteDayQuest(int[] arr)
	{
		// A null array, which ReadData returns before anything is saved, counts as not complete.
		if(arr == null ||arr.Length < 1)
			return false;
		return (arr[0] >= TYPE1_PLANNUM) && (arr[1] >= TYPE2_PLANNUM) && (arr[2] >= TYPE3_PLANNUM);
	}
	
	//리셋을 
	static void WriteResetData()
	{
		//날짜 작성
		System.DateTime now = System.DateTime.Now;
		// Twenty zeroed slots, so counters and the claim flag restart at zero and only the date is
		// set.
		int[] arrProgress = new int[20];
		arrProgress[(int)eType.Year] = now.Year;
		arrProgress[(int)eType.Month] = now.Month;
		arrProgress[(int)eType.Day] = now.Day;
		
		WriteData(arrProgress);

		GameRuns.Instance.m_panelMain.m_obDayQuestNotic.SetActive(false);
	}


	//일일 퀘스트 하나 횟수 증가 
	public static void IncreaseDayQuest(eType index)
	{
		int[] arrProgress = ReadData();
		//해당인덱스만 ++ 해준다
		++arrProgress[(int)index];
		WriteData(arrProgress);
		//갱신하루가 지나면 노틱을달아준다
		if(isCompleteDayQuest(arrProgress))
		{
			UpdateCheckNotic();
		}
	}
	
	//일일 퀘스트 갱신
	public static void WriteData(int[] arrInt)
	{
		string data = GameDefine.Define.Instance.ConvertIntArrayToString(arrInt);
		data = AESEncryption.AES_encrypt(data);
		PlayerPrefs.SetString("CggI_tXHmwoQAhBP", data);
	}
	//일일 퀘스트 정보 읽기 
	public static int[] ReadData()
	{
		string data = PlayerPrefs.GetString("CggI_tXHmwoQAhBP", string.Empty);
		if(!string.IsNullOrEmpty(data))
		{
			data = AESEncryption.AES_decrypt(data);
			return GameDefine.Define.Instance.ConvertStringToIntArray(data);
		}
		else
		{
			return null;
		}
	}
}
