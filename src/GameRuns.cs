using System;
using System.Collections.Generic;
using GameDefine;
using Prime31;
using StaticData;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Controller of the main scene: holds the scene's parts, builds the enemy, the allies, the
/// background and the drops, opens the panels and delivers the in-app purchases.
/// </summary>
public class GameRuns : GameBasic
{
	private static GameRuns m_instance = null;

	public UIPanelMain m_panelMain;
	// [0] is the UI camera, [1] and [2] the two game layer cameras.
	public Camera[] m_camera;
	public CameraShake m_cameraShake;
	// [0] is the plain blend, [1] the one used while a buff tints an actor.
	public Material[] m_alphaBlendMode;
	// One hit effect pool per hero attack index (0..2).
	public MemoryPoolPrefabs[] m_mempoolHitef;
	public MemoryPoolPrefabs mempoolCoin;
	public MemoryPoolPrefabs mempoolStone;

	// The scene's other parts; the scripts reach them through their own Instance.
	[SerializeField] private GPlayer m_player;
	[SerializeField] private UIPanelForeground m_panelForeground;
	[SerializeField] private UIPanelEffect m_panelEffect;
	[SerializeField] private UISpeechBalloon m_speechBalloon;
	[SerializeField] private AchievementManager m_achievementManager;
	[SerializeField] private GoogleIABEventListener m_iabEventListener;
	[SerializeField] private GameObject m_obLoadingBar;

	[HideInInspector] public eGameMode m_gameMode = eGameMode.Normal;
	[HideInInspector] public GameObject obLandscape;
	public Dictionary<string, GameObject> dicEnemyPool = new Dictionary<string, GameObject>();

	private Transform m_trEnemyObjects;
	private List<GColleague> m_arrColleague = new List<GColleague>();
	private List<int> m_arrDropItem = new List<int>();
	private Dictionary<string, GameObject> m_dicPanel = new Dictionary<string, GameObject>();
	private Dictionary<string, List<GameObject>> m_dicMemPool = new Dictionary<string, List<GameObject>>();
	private List<GooglePurchase> m_arrQueryPurchase = new List<GooglePurchase>();

	public static GameRuns Instance
	{
		get { return m_instance; }
	}

	public GEnemy GetEnemy { get; set; }

	public Rect GetEnemyRect { get; set; }

	public List<GColleague> GetColleague
	{
		get { return m_arrColleague; }
	}

	/// <summary>
	/// Item codes (eItemType) queued by kills; Update turns them into pickups.
	/// </summary>
	public List<int> GetDropItem
	{
		get { return m_arrDropItem; }
	}

	void Awake()
	{
		m_instance = this;

		// UIPanelRankingMain looks its enemies' parent up by this name.
		m_trEnemyObjects = new GameObject("EnemyObjects").transform;
		m_trEnemyObjects.parent = transform;
	}

	void Start()
	{
		// Ratio Reset
		Define.Instance.SubmitScreenRatio(m_camera);

		// SkillManager and UIPanelColleagueState index the auto-skill flags by skill id (0..29).
		if (PlayerPrefsX.GetIntArray(Define.KEY_AUTOSKILL).Length < 30)
		{
			PlayerPrefsX.SetIntArray(Define.KEY_AUTOSKILL, new int[30]);
		}

		// The enemy must exist before GPlayer.Initialize runs, 0.5 s after the hero starts.
		CreateEnemy();
		for (int i = 0; i < Define._armyslotidnr.GetSize(); i++)
		{
			if (Define._armyslotidnr.At(i) > 0)
			{
				CreateColleaguePrefab(Define._armyslotidnr.At(i), false);
			}
		}
		CreateLandscape();
		LoadBGM();

		// The hero comes back with the health saved last (Define._curHP); a new one has it full.
		m_player.maxHealthPoint = m_player.GetLastHealthPoint();
		m_player.healthPoint = (Define._curHP.Long > 0) ? Define._curHP.Long : m_player.maxHealthPoint;

		string[] skus = new string[Define._arrInAppProducts.Count];
		for (int i = 0; i < skus.Length; i++)
		{
			skus[i] = Define._arrInAppProducts[i].idnr;
		}
		GoogleIAB.queryInventory(skus);
	}

	void OnEnable()
	{
		GoogleIABEventListener.QueryInventorySucceeded += QueryInventorySucceeded;
		GoogleIABEventListener.PurchaseFailed += PurchaseFailed;
		GoogleIABEventListener.ConsumePurchaseSucceeded += ConsumePurchaseSucceeded;
		GoogleIABEventListener.ConsumePurchaseFailed += ConsumePurchaseFailed;
	}

	void OnDisable()
	{
		GoogleIABEventListener.QueryInventorySucceeded -= QueryInventorySucceeded;
		GoogleIABEventListener.PurchaseFailed -= PurchaseFailed;
		GoogleIABEventListener.ConsumePurchaseSucceeded -= ConsumePurchaseSucceeded;
		GoogleIABEventListener.ConsumePurchaseFailed -= ConsumePurchaseFailed;
	}

	void Update()
	{
		for (int i = 0; i < m_arrDropItem.Count; i++)
		{
			CreateDropItem(m_arrDropItem[i]);
		}
		m_arrDropItem.Clear();
	}

	#region Field objects
	/// <summary>
	/// Keeps the "(Clone)" name, which SkillManager and the colleague rows search for.
	/// </summary>
	public GameObject CreateGameObject(string path, Vector3 pos, Vector3 scale)
	{
		GameObject ob = Instantiate(Resources.Load(path)) as GameObject;
		ob.transform.parent = transform;
		ob.transform.localPosition = pos;
		ob.transform.localScale = scale;
		return ob;
	}

	/// <summary>
	/// Hands out an inactive instance made from this path before, or a new one; users deactivate
	/// it when done.
	/// </summary>
	public GameObject GetMemPoolObjectFromResource(string path)
	{
		List<GameObject> pool;
		if (!m_dicMemPool.TryGetValue(path, out pool))
		{
			pool = new List<GameObject>();
			m_dicMemPool.Add(path, pool);
		}

		foreach (GameObject ob in pool)
		{
			if (ob != null && !ob.activeSelf)
			{
				ob.SetActive(true);
				return ob;
			}
		}

		GameObject obj = CreateGameObject(path, Vector3.zero, Vector3.one);
		pool.Add(obj);
		return obj;
	}

	/// <summary>
	/// Floor 100, 200, ... brings a big boss (Type 2), every other tenth floor a boss
	/// (Type 1), the rest a normal enemy (Type 0), drawn at random among the rows of that type. One
	/// object per prefab is kept in dicEnemyPool and re-enabled, so GEnemy.OnEnable sets it up anew.
	/// </summary>
	public void CreateEnemy()
	{
		if (GetEnemy != null)
		{
			GetEnemy.gameObject.SetActive(false);
		}

		int stage = Define._stage.Int + 1;
		int type = (stage % 100 == 0) ? 2 : ((stage % 10 == 0) ? 1 : 0);
		List<iEnemy> arr = new List<iEnemy>();
		foreach (iEnemy data in EnemyData.Instance.GetArrEnemy.Values)
		{
			if (data.Type == type)
			{
				arr.Add(data);
			}
		}
		iEnemy enemy = arr[Random.Range(0, arr.Count)];

		GameObject ob;
		if (!dicEnemyPool.TryGetValue(enemy.PrefabsName, out ob) || ob == null)
		{
			// At x 600: the hero stops at 500 (GPlayer.TARGET_MOVE), about 100 short of the
			// enemy, as in ranking mode.
			ob = CreateGameObject("Prefabs/" + enemy.PrefabsName, new Vector3(600f, -550f, 0f), Vector3.one);
			ob.transform.parent = m_trEnemyObjects;
			dicEnemyPool[enemy.PrefabsName] = ob;
		}
		ob.SetActive(true);

		GetEnemy = ob.GetComponent<GEnemy>();
		GetEnemyRect = GetEnemy.GetRect();
	}

	/// <summary>
	/// One background per band of 100 floors.
	/// </summary>
	public void CreateLandscape()
	{
		if (obLandscape != null)
		{
			Destroy(obLandscape);
		}
		obLandscape = CreateGameObject(string.Format("Prefabs/Landscape{0:00}", (Define._stage.Int / 100) % 10), Vector3.zero, Vector3.one);
	}

	/// <summary>
	/// Colleagues above level 5 use their transcended prefab (as UIPanelTranscendence does). A new
	/// team member gets the level-up effect.
	/// </summary>
	public void CreateColleaguePrefab(int idnr, bool isEffect)
	{
		string path = string.Format("Prefabs/Colleague{0:00}", idnr - 1);
		if (Define._armyLv.At(idnr - 1) > 5)
		{
			path += "_Evo";
		}

		GameObject ob = CreateGameObject(path, Vector3.zero, Vector3.one);
		GColleague colleague = ob.GetComponent<GColleague>();
		m_arrColleague.Add(colleague);
		colleague.initialize(idnr);

		if (isEffect)
		{
			CreateLvUpEffect(ob);
		}
	}

	public void UpdateColleagueSequence()
	{
		foreach (GColleague colleague in m_arrColleague)
		{
			colleague.RenewalSequence();
		}
	}

	public bool GetColleagueWithSlotIndex(int slot, ref GColleague army)
	{
		int idnr = Define._armyslotidnr.At(slot);
		foreach (GColleague colleague in m_arrColleague)
		{
			if (idnr > 0 && colleague.Idnr == idnr)
			{
				army = colleague;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The buff effect SkillManager puts on a colleague, at the same 0.7 scale.
	/// </summary>
	public void CreateLvUpEffect(GameObject ob)
	{
		GameObject eff = CreateGameObject("Prefabs/BuffEft", ob.transform.localPosition, new Vector3(0.7f, 0.7f, 0.7f));
		OnceAnimation once = eff.GetComponent<OnceAnimation>();
		if (once != null)
		{
			once.m_obFollowObject = ob;
		}
	}

	public void CreateCoin(long value, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject ob = mempoolCoin.GetObject();
			ob.tag = "ItemObject";
			ob.GetComponent<GItemCoin>().initialize(value);
		}
	}

	/// <summary>
	/// Every pickup is tagged ItemObject: the hero leaves the stage only when none is left.
	/// </summary>
	void CreateDropItem(int code)
	{
		GameObject ob;
		if (code == (int)eItemType.EnemyKillCoin)
		{
			// Same gold per kill as the shop rows show (UIPanelContentShop.SetDescText).
			long value = GetCoinValue(Define._stage.Int);
			value += Mathf.RoundToInt(value * GPlayer.Instance.GetLastCoinIncreaseAfterEnemyKill());
			CreateCoin(value, 1);
			return;
		}
		else if (code == (int)eItemType.Stone)
		{
			ob = mempoolStone.GetObject();
			ob.GetComponent<GItemStone>().initialize();
		}
		else if (code == (int)eItemType.Accessory)
		{
			ob = CreateGameObject("Prefabs/ItemAccessory", Vector3.zero, Vector3.one);
			ob.GetComponent<GItemAccessory>().initialize();
		}
		else if (code == (int)eItemType.Seal)
		{
			ob = CreateGameObject("Prefabs/ItemSeal", Vector3.zero, Vector3.one);
			ob.GetComponent<GItemSeal>().initialize();
		}
		else if (code >= (int)eItemType.Quest)
		{
			ob = CreateGameObject("Prefabs/ItemQuest", Vector3.zero, Vector3.one);
			ob.GetComponent<GItemQuest>().initialize(code - (int)eItemType.Quest);
		}
		else
		{
			// Soul codes are 20 + type - 1; the slot is where the next evolution asks for that type.
			int soulType = code - (int)eItemType.Seoul01 + 1;
			iEvolution next = EvolutionData.Instance.GetArrEvolution[Define._evolutionLv.Int + 1];
			int index = (next.Soul1Type == soulType) ? 0 : ((next.Soul2Type == soulType) ? 1 : ((next.Soul3Type == soulType) ? 2 : -1));
			if (index < 0)
			{
				return;
			}
			ob = GetMemPoolObjectFromResource(string.Format("Prefabs/ItemSoul{0:00}", soulType));
			ob.GetComponent<GItemSoul>().initialize(next, index);
		}
		ob.tag = "ItemObject";
	}

	/// <summary>
	/// Rebirth takes every pickup still on the field away; pooled ones become free again.
	/// </summary>
	public void ClearItemObjects()
	{
		m_arrDropItem.Clear();
		foreach (GameObject ob in GameObject.FindGameObjectsWithTag("ItemObject"))
		{
			ob.SetActive(false);
		}
	}
	#endregion

	#region Numbers
	/// <summary>
	/// A coin is a quarter of the health of the floor's normal enemy (CommonDefine), so
	/// it grows with the floor and 3% more each floor.
	/// </summary>
	public long GetCoinValue(int stage)
	{
		return (long)(5.0 * (stage + 1) * Math.Pow(1.03, stage));
	}

	/// <summary>
	/// The same curve as the enemies' health (CommonDefine), with the level in place of
	/// the floor, so a hero of level n meets the enemy of floor n at a quarter of its health.
	/// </summary>
	public long GetAttackPowerFromLv(int lv)
	{
		return (long)(5.0 * (lv + 1) * Math.Pow(1.03, lv));
	}

	/// <summary>
	/// Ten times the attack of the same level.
	/// </summary>
	public long GetHealthPointFromLv(int lv)
	{
		return 10L * GetAttackPowerFromLv(lv);
	}

	/// <summary>
	/// The action skill hits like five normal attacks of the same level.
	/// </summary>
	public long GetActionSkillPowerFromLv(int lv)
	{
		return 5L * GetAttackPowerFromLv(lv);
	}

	/// <summary>
	/// The in-game buff is the passive of the colleagues on the field, read as
	/// UIPanelContentColleague.GetDesc1 describes it (base points plus the growth per level above
	/// the first).
	/// </summary>
	public int GetBuffPoint(eBuffType type)
	{
		int point = 0;
		foreach (GColleague colleague in m_arrColleague)
		{
			iColleague data = colleague.GetData;
			int lv = GPlayer.Instance.GetLastColleagueLv(data.ID);
			if (data.BuffType1 == (int)type)
			{
				point += data.Attribute1Point + lv * data.AtrributeUP1;
			}
			if (data.BuffType2 == (int)type)
			{
				point += data.Attribute2Point + lv * data.AtrributeUP2;
			}
		}
		return point;
	}

	/// <summary>
	/// Seconds since the video attack buff started, or double.MaxValue when none ever did; the buff
	/// runs while this is at most 600.
	/// </summary>
	public double GetVideoBuffLastTime()
	{
		if (!PlayerPrefs.HasKey(Define.KEY_VIDEOBUF))
		{
			return double.MaxValue;
		}
		return Define.Instance.DeltaTime(long.Parse(PlayerPrefs.GetString(Define.KEY_VIDEOBUF)), DateTime.Now.ToBinary()).TotalSeconds;
	}

	/// <summary>
	/// One seal for every 5 floors reached, so the first rebirth at 100F gives 20.
	/// </summary>
	public int GetTakeSealCount(int floor)
	{
		return floor / 5;
	}

	/// <summary>
	/// A random side quest the player does not hold yet, or 0 when there is none.
	/// </summary>
	public int GetMissionWithRandom()
	{
		List<int> arr = new List<int>();
		foreach (iQuest data in QuestData.Instance.GetArrQuest.Values)
		{
			if (!m_panelMain.isHaveMission(data.ID))
			{
				arr.Add(data.ID);
			}
		}
		return arr.Count > 0 ? arr[Random.Range(0, arr.Count)] : 0;
	}
	#endregion

	#region UI
	/// <summary>
	/// Finds the panel under the UI camera, or makes it from Resources "Panel/name"; every caller
	/// needs it active, so the flag changes nothing. A panel opened again replays its intro.
	/// </summary>
	public T GetPanel<T>(string name, bool isShow = false) where T : UIPanelBasic
	{
		GameObject ob;
		if (!m_dicPanel.TryGetValue(name, out ob) || ob == null)
		{
			ob = Instantiate(Resources.Load("Panel/" + name)) as GameObject;
			ob.name = name;
			ob.transform.parent = m_camera[0].transform;
			ob.transform.localPosition = Vector3.zero;
			ob.transform.localScale = Vector3.one;
			m_dicPanel[name] = ob;
		}

		T panel = ob.GetComponent<T>();
		if (!ob.activeSelf)
		{
			ob.SetActive(true);
			panel.OnIn();
		}
		return panel;
	}

	public void ShowLoadingBar(bool isShow)
	{
		m_obLoadingBar.SetActive(isShow);
	}

	public void ShowOneButtonMessagebox(string title, string message, Define.voidDelegate callback = null)
	{
		GetPanel<UIPanelMessageBox>("PanelMessageBox").Show(UIPanelMessageBox.eType.OneButto, title, message, callback);
	}

	public void ShowTwoButtonMessagebox(string title, string message, Define.voidDelegate callback)
	{
		GetPanel<UIPanelMessageBox>("PanelMessageBox").Show(UIPanelMessageBox.eType.TowButto, title, message, callback);
	}

	/// <summary>
	/// Every actor and timer polls Define._isPause; the time scale stays, so the paused panels'
	/// timers and invokes keep running.
	/// </summary>
	public void SetGamePause(bool isPause)
	{
		Define._isPause = isPause;
	}

	public UISkillButton GetSkillButton(int index)
	{
		return (m_gameMode == eGameMode.Ranking) ? UIPanelRankingMain.Instance.m_obSkill[index] : m_panelMain.m_obSkill[index];
	}

	public UIShopBuff GetShopBuff()
	{
		return (m_gameMode == eGameMode.Ranking) ? UIPanelRankingMain.Instance.m_obShopBuff : m_panelMain.m_obShopBuff;
	}

	public void SetEnemyName(string strName)
	{
		if (m_gameMode == eGameMode.Ranking)
		{
			UIPanelRankingMain.Instance.SetEnemyName(strName);
		}
		else
		{
			m_panelMain.SetEnemyName(strName);
		}
	}

	public void SetEnemyHPSlider(GEnemy enemy)
	{
		if (m_gameMode == eGameMode.Ranking)
		{
			UIPanelRankingMain.Instance.SetEnemyHPSlider(enemy);
		}
		else
		{
			m_panelMain.SetEnemyHPSlider(enemy);
		}
	}

	public void SetLabelUpdate()
	{
		if (m_gameMode == eGameMode.Ranking)
		{
			UIPanelRankingMain.Instance.SetLabelUpdate();
		}
		else
		{
			m_panelMain.SetLabelUpdate();
		}
	}

	/// <summary>
	/// The stage music, on the BGA channel that pauses and resumes with the game.
	/// </summary>
	public void LoadBGM()
	{
		AudioManager.Instance.PlayAudioClip(Resources.Load("Sound/battle01") as AudioClip, true, true);
	}

	/// <summary>
	/// The main HUD goes away during the battle (its label update would switch the mode back), and
	/// the game resumes, since UIPanelRanking leaves it paused for the battle.
	/// </summary>
	public void onChangeRankingMode(int battleLv)
	{
		SetGamePause(false);
		m_panelMain.gameObject.SetActive(false);
		GetPanel<UIPanelRankingMain>("PanelRankingMain", true).Show(battleLv);
	}

	/// <summary>
	/// Closing the ranking panel restores the mode and removes its enemies and background; the
	/// normal field is then rebuilt as after a stage clear, and the game resumes.
	/// </summary>
	public void onChangeNormalMode()
	{
		UIPanelRankingMain.Instance.OnOut();
		m_panelMain.gameObject.SetActive(true);

		CreateEnemy();
		GPlayer.Instance.ChangeAnimation();
		GPlayer.Instance.Initialize();
		foreach (GColleague colleague in m_arrColleague)
		{
			colleague.initPosition();
		}
		CreateLandscape();
		SkillManager.Instance.initialize();
		SetGamePause(false);
	}
	#endregion

	#region Purchase
	public void SendPurchaseEvent(int index)
	{
		GoogleIABEventListener._ProductID = Define._arrInAppProducts[index].idnr;
		ShowLoadingBar(true);
		GoogleIAB.purchaseProduct(GoogleIABEventListener._ProductID);
	}

	/// <summary>
	/// Consumes the purchases the store still holds; each one is delivered on its consume event.
	/// </summary>
	public void ConsumeQueryInventoryProduct()
	{
		if (m_arrQueryPurchase.Count == 0)
		{
			ShowLoadingBar(false);
		}
		foreach (GooglePurchase purchase in m_arrQueryPurchase)
		{
			GoogleIAB.consumeProduct(purchase.productId);
		}
		m_arrQueryPurchase.Clear();
	}

	void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		m_arrQueryPurchase = purchases;
		m_panelMain.m_btnQueryInventory.SetActive(purchases.Count > 0);
	}

	/// <summary>
	/// Product i is shop row 8 + i: stone packs give UseStoneNum stones, the two packages also
	/// seals and super rebirth tickets, once each. Any purchase removes the ads.
	/// </summary>
	void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		int index = Define._arrInAppProducts.FindIndex(p => p.idnr == purchase.productId);
		if (index < 0)
		{
			return;
		}

		iShop data = ShopData.Instance.GetArrShop[8 + index];
		Define._stoneCount.Int += data.UseStoneNum.Int;
		if (index == 4 || index == 5)
		{
			Define._sealCount.Int += data.UseSealNum.Int;
			Define._superRebirthNum.Int += data.SuperRebirthTicket.Int;
			if (index == 4)
			{
				Define._beginnerPackage.Int = 1;
			}
			else
			{
				Define._expertPackage.Int = 1;
			}
		}
		Define._ispurchase = 1;

		foreach (UIPanelContentShop row in FindObjectsOfType<UIPanelContentShop>())
		{
			row.SetEnableStoneButton();
		}
		ShowLoadingBar(false);
		UIPanelMain._isNeedLabelUpdate = true;
		Define.Instance.save_information();
	}

	void PurchaseFailed(string error, int response)
	{
		ShowLoadingBar(false);
		ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("PurchaseFailed"));
	}

	void ConsumePurchaseFailed(string error)
	{
		PurchaseFailed(error, 0);
	}

	public void StoreBuffAnalytics(string type)
	{
		GoogleAnalytics.SendEvent("BuyItem", "StoreBuff", type);
	}
	#endregion

	#region Share
	/// <summary>
	/// Sent by name: by UIPanelPhotoShare and by the Android share activities. A finished share
	/// closes the share panel, which pays its one-time reward on close.
	/// </summary>
	void CallbackShareTwitter(string strResult)
	{
		UIPanelPhotoShare panel = FindObjectOfType<UIPanelPhotoShare>();
		if (strResult == "true" && panel != null)
		{
			panel.OnOut();
		}
	}

	void CallbackShareFacebook(string strResult)
	{
		CallbackShareTwitter(strResult);
	}
	#endregion
}
