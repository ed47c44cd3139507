using UnityEngine;
using System;
using System.Text;

#if UNITY_IPHONE
#endif

public class UIPanelContentShop : MonoBehaviour
{
	[SerializeField] private GameObject m_btnFree;
	[SerializeField] private GameObject m_btnStone;
	[SerializeField] private GameObject m_btnDollar;
	[SerializeField] private UILabel m_strStoneCost;
	[SerializeField] private UILabel m_strDollarCost;
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UILabel m_strDesc;
	[SerializeField] private UITexture m_texPortrait;
	[SerializeField] private UILabel m_strRemainVideoTime;
	[SerializeField] private UILabel m_strRemainBuffTime;
	[SerializeField] private UILabel m_strItemCount;
	[SerializeField] private UILabel m_strItemCountFree;
	[SerializeField] private GameObject m_obRemoveAD;
	
	private StaticData.iShop m_data;
	private int m_laststone = 0;
	private float m_timerObserve = 0.0f;
	private float m_timerRemain = 0.0f;
	private bool m_isHaveKey = false;
	private int[] m_lvUpStoneCost = {100,150,200};
	private int m_isChanged = -1;

	private string[] m_strKey = new string[5];

	// Use this for initialization
	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnFree, onClickFree);
		GameDefine.Define.Instance.AddClickEventListener(m_btnStone, onClickStone);
		GameDefine.Define.Instance.AddClickEventListener(m_btnDollar, onClickStone);

		m_strKey[0] = "CggI_tXHmwoQAhBF";
		m_strKey[1] = "CggI_tXHmwoQAhBG";
		m_strKey[2] = "CggI_kXHmwoQAhAP";
		m_strKey[3] = "CggI_kXHmwoQAhAQ";
		m_strKey[4] = "CggI_tXHmwoQAhAR";
	}

	void OnEnable()
	{
		m_timerRemain = 1.0f;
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
		if(m_data.ID <= 2)
		{
			if(m_strRemainVideoTime.gameObject.activeSelf)
			{
				m_timerRemain += Time.deltaTime;
				if(m_timerRemain >= 1.0f)
				{
					m_timerRemain = 0.0f;
					//유니티에드 비디오 일때
					if(PlayerPrefs.HasKey(m_strKey[m_data.ID]))
					{
						TimeSpan remain = GameDefine.Define.Instance.DeltaTime(long.Parse(PlayerPrefs.GetString(m_strKey[m_data.ID])), DateTime.Now.ToBinary());
						int reuseTime = GameDefine.Define.FREEVIDEO_COOLTIME;
						if(m_data.ID == 2)
						{
							if(PlayerPrefs.HasKey("CggI_kYHmwoQAhAP"))
								reuseTime = 10*60;
							else
								reuseTime = 60*60;
						}
						int totalDiff = (int)(reuseTime - remain.TotalSeconds);
						if(totalDiff > 0)
						{
							int m = totalDiff/60;
							int s = totalDiff - m*60;
							if(m <= 0)
								m = 0;
							if(s <= 0)
								s = 0;
							if(m_strRemainVideoTime.gameObject.activeSelf)
								m_strRemainVideoTime.text = string.Format("{0:00}:{1:00}",m,s);
						}
					}
					else
						m_strRemainVideoTime.gameObject.SetActive(false);
				}
			}
		}
		else if(m_data.ID == 3 || m_data.ID == 4)
		{
			if(m_strRemainBuffTime.gameObject.activeSelf)
			{
				m_timerRemain += Time.deltaTime;
				if(m_timerRemain >= 1.0f)
				{
					m_timerRemain = 0.0f;
					//코인버프
					if(PlayerPrefs.HasKey(m_strKey[m_data.ID]))
					{
						TimeSpan remain = GameDefine.Define.Instance.DeltaTime(long.Parse(PlayerPrefs.GetString(m_strKey[m_data.ID])), DateTime.Now.ToBinary());
						int totalDiff = 10*60 - (int)remain.TotalSeconds;
						if(m_data.ID == 3)
							totalDiff = 20*60 - (int)remain.TotalSeconds;
						
						int m = totalDiff/60;
						int s = totalDiff - m*60;
						if(m <= 0)
							m = 0;
						if(s <= 0)
							s = 0;
						m_strRemainBuffTime.text = string.Format("{0:00}:{1:00}",m,s);
						
						if(totalDiff < 0)
						{
							m_strRemainBuffTime.gameObject.SetActive(false);
						}
					}
					else if(m_strRemainBuffTime.gameObject.activeSelf)
						m_strRemainBuffTime.gameObject.SetActive(false);
				}
			}
		}

		m_timerObserve += Time.deltaTime;
		if(m_timerObserve > 0.05f)
		{
			m_timerObserve = 0.0f;

			if(m_data.ID < 2)
			{
				bool isHave = PlayerPrefs.HasKey(m_strKey[m_data.ID]);
				if(isHave != m_isHaveKey)
				{
					SetEnableStoneButton();
					m_isHaveKey = isHave;
				}
			}
			else if(m_data.ID == 2 || m_data.ID == 3)
			{
				SetEnableStoneButton();
			}
			else if(m_data.ID == 4)
			{
				bool isHave = PlayerPrefs.HasKey(m_strKey[m_data.ID]);
				if(isHave != m_isHaveKey || m_laststone != GameDefine.Define._stoneCount.Int)
				{
					SetEnableStoneButton();
					m_isHaveKey = isHave;
					m_laststone = GameDefine.Define._stoneCount.Int;
				}
			}
			else if(m_data.ID >= 5 && m_data.ID <= 8)
			{ 
				if(m_laststone != GameDefine.Define._stoneCount.Int)
				{
					SetEnableStoneButton();
					m_laststone = GameDefine.Define._stoneCount.Int;
				}
			}
		}
	}
	
	void SetDescText()
	{
		if(m_data.ID == 0) //passive
		{
			string add = "10 ~ 20";
			m_strDesc.text = Localization.Get(m_data.DescCode,add);
		}
		else if(m_data.ID == 1) //passve
		{
			string add = GetVideoGold().ToString("#,##0")+"G";
			m_strDesc.text = Localization.Get(m_data.DescCode,add);
		}
		else if(m_data.ID == 5) //passve
		{
			long killgold = GameRuns.Instance.GetCoinValue(GameDefine.Define._stage.Int) * GameDefine.Define.BUYGOLD_STOND;
			float inCoin = GPlayer.Instance.GetLastCoinIncreaseAfterEnemyKill();
			if(inCoin > 0)
			{
				killgold += Mathf.RoundToInt(killgold *inCoin );
			}
			string add = killgold.ToString("#,##0")+"G";
			m_strDesc.text = Localization.Get(m_data.DescCode,add);
		}
		else if(m_data.ID == 6) //passve
		{
			int maxLv = 3;
			int lv = Mathf.Clamp(GameDefine.Define._questNumLv.Int, 1, maxLv);
			m_strDesc.text = Localization.Get(m_data.DescCode, lv);
			m_strDesc.fontSize = 18;
		}
		else if(m_data.ID == 7) //passve
		{
			int maxLv = 3;
			int add = Mathf.Clamp(GameDefine.Define._itemIdleTimeLv.Int, 1, maxLv);
			m_strDesc.text = Localization.Get(m_data.DescCode, add*30);
			m_strDesc.fontSize = 18;
		}
		else
		{
			m_strDesc.text = Localization.Get(m_data.DescCode);
		}
	}
	
	/// <summary>
	/// Row 1's video gold: a hundred kills' coin at this floor, raised by the coin bonus.
	/// </summary>
	long GetVideoGold()
	{
		long killgold = GameRuns.Instance.GetCoinValue(GameDefine.Define._stage.Int) * GameDefine.Define.BUYGOLD_VIDEO;
		float inCoin = GPlayer.Instance.GetLastCoinIncreaseAfterEnemyKill();
		if(inCoin > 0)
		{
			killgold += Mathf.RoundToInt(killgold *inCoin );
		}
		return killgold;
	}

	public void initialize()
	{
		initialize(m_data);
	}

	public void initialize(StaticData.iShop data)
	{
		m_isChanged = -1;
		m_data = data;

		m_laststone = GameDefine.Define._stoneCount.Int;

		if(m_data.ID == 0)
		{
			m_isHaveKey = PlayerPrefs.HasKey("CggI_tXHmwoQAhBF");
		}
		else if (m_data.ID == 1)
		{
			m_isHaveKey = PlayerPrefs.HasKey("CggI_tXHmwoQAhBG");
		}
		else if(m_data.ID == 2)
		{
			m_isHaveKey = PlayerPrefs.HasKey("CggI_kXHmwoQAhAP");
		}
		else if(m_data.ID == 3)
		{
			m_isHaveKey = PlayerPrefs.HasKey("CggI_kXHmwoQAhAQ");
		}
		else if(m_data.ID == 4)
		{
			m_isHaveKey = PlayerPrefs.HasKey("CggI_tXHmwoQAhAR");
		}
		
		m_texPortrait.mainTexture = Resources.Load<Texture>("Texture/Shop/" + m_data.IconName);
		if (data.ID == 6)
		{
			m_strName.text = Localization.Get(m_data.NameCode) + " Lv" + GameDefine.Define._questNumLv.Int;
		}
		else if (data.ID == 7)
		{
			m_strName.text = Localization.Get(m_data.NameCode) + " Lv" + GameDefine.Define._itemIdleTimeLv.Int;
		}
		else
		{
			m_strName.text = Localization.Get(m_data.NameCode);
		}

		m_strStoneCost.text = m_data.UseStoneNum.Int.ToString();

		m_btnFree.SetActive(m_data.UseStoneNum.Int == 0);
		m_btnStone.SetActive(!m_btnFree.activeSelf && m_data.ID < 8);
		m_btnDollar.SetActive(!m_btnFree.activeSelf && m_data.ID >= 8);

		SetDescText();

		if(m_data.ID >= 8)
		{
			string[] strDollar = new string[] { "$1.99", "$4.99", "$9.99", "$49.99", "4.99$", "19.99$" };
			if (GameDefine.Define._OSType == GameDefine.eTYPE_OS.IOS)
			{
				if (Application.systemLanguage == SystemLanguage.Korean)
				{
					strDollar[0] = "2.19$";
					strDollar[1] = "5.49$";
					strDollar[2] = "10.99$";
					strDollar[3] = "54.99$";
					strDollar[4] = "5.49$";
					strDollar[5] = "21.99$";
				}
			}
			m_strDollarCost.text = strDollar[m_data.ID-8];
			m_obRemoveAD.SetActive( GameDefine.Define._ispurchase == 0 && GameDefine.Define._isEnableBanner);
		}
		
		SetEnableStoneButton();
		m_timerRemain = 1.0f;
		Update();
	}
	
	public void SetEnableStoneButton()
	{
		if(m_btnFree.activeSelf)
		{
			bool enable = true;
			if(PlayerPrefs.HasKey(m_strKey[m_data.ID]))
				enable = false;
			else if(m_data.ID == 2 && PlayerPrefs.HasKey(m_strKey[3]))//코인버프 
			{
				enable = false;
			}
			
			if(m_isChanged == -1 || m_isChanged != (enable ? 1:0))
			{
				m_isChanged = enable ? 1:0;
				GameDefine.Define.Instance.SetButtonEnable(m_btnFree, enable);
				m_strRemainVideoTime.gameObject.SetActive(!enable);	
			}

			int itemCount = GameDefine.Define._stoneItemCount.At(0);
			m_strItemCountFree.gameObject.SetActive(m_data.ID == 2 && (itemCount > 0));
			if (m_data.ID == 2)
				m_strItemCountFree.text = "x " + itemCount;
		}
		else if(m_btnStone.activeSelf)
		{
			bool enable = false;
			switch(m_data.ID)
			{
			case 3:
				enable = true;
				if( (float)GameRuns.Instance.GetVideoBuffLastTime() < (10*60) || GameDefine.Define._stoneCount.Int < m_data.UseStoneNum.Int ||PlayerPrefs.HasKey(m_strKey[3]))
				{
					enable = false;
				}	
				break;
			case 4:
				enable = (GameDefine.Define._stoneCount.Int >= m_data.UseStoneNum.Int || GameDefine.Define._stoneItemCount.At(2) > 0) && !PlayerPrefs.HasKey(m_strKey[m_data.ID]);
				break;

			case 5:
				enable = GameDefine.Define._stoneCount.Int >= m_data.UseStoneNum.Int || GameDefine.Define._stoneItemCount.At(3) > 0;
				m_strRemainBuffTime.gameObject.SetActive(false);
				break;
			case 6:
			{
				int maxLv = 3;
				int outnum = GameDefine.Define._questNumLv.Int >= maxLv ? 0 : m_lvUpStoneCost[GameDefine.Define._questNumLv.Int];
				enable = GameDefine.Define._questNumLv.Int < maxLv &&  GameDefine.Define._stoneCount.Int >= outnum;
				m_strRemainBuffTime.gameObject.SetActive(false);
				m_strStoneCost.text = GameDefine.Define._questNumLv.Int >= maxLv ? "MAX" : outnum.ToString();
			}
				break;
			case 7:
			{
				int maxLv = 3;
				int outnum = GameDefine.Define._itemIdleTimeLv.Int >= maxLv ? 0 : m_lvUpStoneCost[GameDefine.Define._itemIdleTimeLv.Int];
				enable = GameDefine.Define._itemIdleTimeLv.Int < maxLv &&  GameDefine.Define._stoneCount.Int >= outnum;
				m_strRemainBuffTime.gameObject.SetActive(false);
				m_strStoneCost.text = GameDefine.Define._itemIdleTimeLv.Int >= maxLv ? "MAX" : outnum.ToString();
			}
				break;
			}
			
			if(m_data.ID >= 3 && m_data.ID <= 4)
			{
				m_strRemainBuffTime.gameObject.SetActive(PlayerPrefs.HasKey(m_strKey[m_data.ID]));
			}
			
			if(m_data.ID >= 3 && m_data.ID <= 5)
			{
				m_strStoneCost.transform.parent.gameObject.SetActive(GameDefine.Define._stoneItemCount.At(m_data.ID - 2) == 0);
				m_strItemCount.transform.parent.gameObject.SetActive(!m_strStoneCost.transform.parent.gameObject.activeSelf);

				int indx = 0;
				if (m_data.ID == 4)
					indx = 2;
				else if (m_data.ID == 5)
					indx = 3;
				m_strItemCount.text = "x " + GameDefine.Define._stoneItemCount.At(indx);
			}

			if(m_isChanged == -1 || m_isChanged != (enable ? 1:0))
			{
				m_isChanged = enable ? 1:0;
				GameDefine.Define.Instance.SetButtonEnable(m_btnStone, enable);
			}
		}
		else if(m_btnDollar.activeSelf)
		{
			bool enable = true;
			if(m_data.ID== 12)
			{
				if(GameDefine.Define._beginnerPackage.Int > 0)
				{
					enable = false;
				}
			}
			else if(m_data.ID== 13)
			{
				if(GameDefine.Define._expertPackage.Int > 0)
				{
					enable = false;
				}
			}
			GameDefine.Define.Instance.SetButtonEnable(m_btnDollar, enable);
		}
	}
		
	void BeginAttackBuf(int index)
	{
		if(GameDefine.Define._stoneItemCount.At(0) > 0)
			m_strRemainVideoTime.text = "10:00";
		else
			m_strRemainVideoTime.text = "60:00";
		
		GameRuns.Instance.GetShopBuff().BeginStoreBuff(index);
		GPlayer.Instance.CreateStoreBuffEffect();
	}
	
	#region Listener
	void onClickFree(GameObject go)
	{
		if( Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("PurchaseFailed"));
			return;
		}

		if (m_data.ID == 2)
		{
			int itemCount = GameDefine.Define._stoneItemCount.At(0);
			if (itemCount > 0)
			{
				GameDefine.Define._stoneItemCount.SetAt(0, itemCount - 1);

				PlayerPrefs.SetString("CggI_kXHmwoQAhAP", System.DateTime.Now.ToBinary().ToString());
				PlayerPrefs.SetInt("CggI_kYHmwoQAhAP", 1);
				BeginAttackBuf(0);
				m_timerRemain = 1.0f;
				Update();
				return;
			}
		}

		GameRuns.Instance.SetGamePause(true);
		AudioManager.Instance.PauseBGA();
		
		GameRuns.Instance.ShowLoadingBar(true);

		UnityAdsManager.Instance.ShowAdsVedio(m_data.ID, ShowUnityAdsVideoSuccess, ShowUnityAdsVideoFailed);
	}

	void ShowUnityAdsVideoSuccess()
	{
		GameRuns.Instance.ShowLoadingBar(false);
		GameRuns.Instance.SetGamePause(false);
		AudioManager.Instance.ResumeBGA();
		//성공시 버튼 비활성화 
		GameDefine.Define.Instance.SetButtonEnable(m_btnFree, false);
		m_strRemainVideoTime.gameObject.SetActive(true);

		if(m_data.ID == 2)
		{
			BeginAttackBuf(0);
		}
		else
		{
			m_strRemainVideoTime.text = "20:00";
			UIPanelVideoResult result = GameRuns.Instance.GetPanel<UIPanelVideoResult>("PanelVideoResult");
			if(m_data.ID == 0)
			{
				int stone = UnityEngine.Random.Range(10, 21);
				GameDefine.Define._stoneCount.Int += stone;
				result.Show(UIPanelVideoResult.eType.GetStone, stone);
			}
			else
			{
				long killgold = GetVideoGold();
				GameDefine.Define._coin.Long += killgold;
				result.Show(UIPanelVideoResult.eType.GetGold, killgold);
			}
			UIPanelMain._isNeedLabelUpdate = true;
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
		}

		string[] strKey = new string[]{"CggI_tXHmwoQAhBF", "CggI_tXHmwoQAhBG", "CggI_kXHmwoQAhAP"};
		PlayerPrefs.SetString(strKey[m_data.ID] ,System.DateTime.Now.ToBinary().ToString());	
	}

	void ShowUnityAdsVideoFailed()
	{
		GameRuns.Instance.ShowLoadingBar(false);
		GameRuns.Instance.SetGamePause(false);
		AudioManager.Instance.ResumeBGA();	
		GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("NotVideoAds"));	
	}
	
	
	
	void onClickStone(GameObject go)
	{
		bool send = false;
		switch(m_data.ID)
		{
		case 3:
			if(GameDefine.Define._stoneCount.Int >= m_data.UseStoneNum.Int)
			{
				GameRuns.Instance.play_wave("button_upgrade", false);
				GameDefine.Define._stoneCount.Int -= m_data.UseStoneNum.Int;
				
				PlayerPrefs.SetString("CggI_kXHmwoQAhAQ", System.DateTime.Now.ToBinary().ToString());
				GameRuns.Instance.GetShopBuff().BeginStoreBuff(1);
				GPlayer.Instance.CreateStoreBuffEffect();
				GameRuns.Instance.StoreBuffAnalytics("Stone");
				send = true;
			}
			break;
		case 4:
			{
				GameRuns.Instance.play_wave("button_upgrade", false);
				int itemCount = GameDefine.Define._stoneItemCount.At(m_data.ID - 2);
				if (itemCount > 0)
				{
					GameDefine.Define._stoneItemCount.SetAt(m_data.ID - 2, itemCount - 1);
				}
				else
				{
					GameDefine.Define._stoneCount.Int -= m_data.UseStoneNum.Int;
				}

				PlayerPrefs.SetString("CggI_tXHmwoQAhAR", System.DateTime.Now.ToBinary().ToString());
				GameRuns.Instance.GetShopBuff().BeginStoreBuff(2);
				GameRuns.Instance.StoreBuffAnalytics("Coin");
				send = true;
			}
			break;

		case 5:
		{
				long killgold = GameRuns.Instance.GetCoinValue(GameDefine.Define._stage.Int) * GameDefine.Define.BUYGOLD_STOND;
				float inCoin = GPlayer.Instance.GetLastCoinIncreaseAfterEnemyKill();
				if(inCoin > 0)
				{
					killgold += Mathf.RoundToInt(killgold *inCoin );
				}
				GameDefine.Define._coin.Long += killgold;
			
				int itemCount = GameDefine.Define._stoneItemCount.At(m_data.ID - 2);
				if (itemCount > 0)
				{
					GameDefine.Define._stoneItemCount.SetAt(m_data.ID - 2, itemCount - 1);
				}
				else
				{
					GameDefine.Define._stoneCount.Int -= m_data.UseStoneNum.Int;
				}

				UIPanelVideoResult result = GameRuns.Instance.GetPanel<UIPanelVideoResult>("PanelVideoResult");
				result.Show(UIPanelVideoResult.eType.GetGold, killgold);
				send = true;
		
				GoogleAnalytics.SendEvent("BuyItem", "Gold");
			}
			break;
		case 6:
			{
				int maxLv = 3;
				int mylv = GameDefine.Define._questNumLv.Int;
				if(mylv < maxLv)
				{
					int outnum = m_lvUpStoneCost[GameDefine.Define._questNumLv.Int];
					GameDefine.Define._questNumLv.Int = mylv+1;
					GameDefine.Define._stoneCount.Int -= outnum;
					send = true;
			
					GameRuns.Instance.play_wave("sell", false);

					m_strName.text = Localization.Get(m_data.NameCode)+ " Lv" + GameDefine.Define._questNumLv.Int;
					SetDescText();
					SetEnableStoneButton();
				}
			}

			break;
		case 7:
			{
				int maxLv = 3;
				int mylv = GameDefine.Define._itemIdleTimeLv.Int;
				if(mylv < maxLv)
				{
					int outnum = m_lvUpStoneCost[GameDefine.Define._itemIdleTimeLv.Int];
					GameDefine.Define._itemIdleTimeLv.Int = mylv + 1;
					GameDefine.Define._stoneCount.Int -= outnum;
					send = true;

					GameRuns.Instance.play_wave("sell", false);

					m_strName.text = Localization.Get(m_data.NameCode) + " Lv" + GameDefine.Define._itemIdleTimeLv.Int;
					SetDescText();
					SetEnableStoneButton();
				}
			}
			
			break;

		case 8:
			GameRuns.Instance.SendPurchaseEvent(0);
			break;
		case 9:
			GameRuns.Instance.SendPurchaseEvent(1);
			break;
		case 10:
			GameRuns.Instance.SendPurchaseEvent(2);
			break;
		case 11:
			GameRuns.Instance.SendPurchaseEvent(3);
			break;
		case 12:
			{
				UIPanelShopPackage panel = GameRuns.Instance.GetPanel<UIPanelShopPackage>("PanelShopPackage");
				panel.Show(m_data);
			}
			break;
		case 13:
			{
				UIPanelShopPackage panel = GameRuns.Instance.GetPanel<UIPanelShopPackage>("PanelShopPackage");
				panel.Show(m_data);
			}
			break;
		}
		
		if(send)
		{
			SetEnableStoneButton();
			UIPanelMain._isNeedLabelUpdate = true;
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
		}
	}
	#endregion
}
