using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Quest pickup that adds one step of progress to the current quest with the matching id.
/// </summary>
public class GItemQuest : GItemObject
{
    public int             m_idnr;

	// Monobehaviour
	void Awake()
	{
	}

	// Use this for initialization
	protected new void Start ()
	{
		m_collider = GetComponent<BoxCollider>();
	}

	void OnEnable()
	{
		m_strSoundName = "take_item";
	}

    public void initialize(int mission_idnr)
    {
        m_idnr = mission_idnr;

        // Common
        InitializeItemObject();
	
		// Mine
		m_tposition = GPlayer.Instance.GetUIPosition("QuestPosition");
	}
	
	// Update is called once per frame
	void Update () {
		if(GameDefine.Define._isPause)
			return;
		
		if(!m_isAlive)
			return;
		
		if(UpdateItemDrop())
        {
			m_isAlive = false;
			
            bool _isMainQuestProgress = false;

            UIPanelMain mainPanel = GameRuns.Instance.m_panelMain;
			for(int i=0; i<mainPanel.CurrentQuest.Count; i++)
			{
				GameDefine.iMission _mission = mainPanel.CurrentQuest[i];
				if(_mission.idnr == this.m_idnr)
				{
					// The mission is a copy, so changes count only after it is written back into
					// the list below.
					int oldV = _mission.progress;
					_mission.progress++;

                    // The state of mission which was completed at this stage.
                    _mission.clearstage = GameDefine.Define._stage.Int;

					// Check to complete the Quest.
					if(_mission.progress >= _mission.typeNum)
                    {
						// Progress is capped at the quest's target count.
						_mission.progress = _mission.typeNum;
	
						_isMainQuestProgress = true;
					}

                    // Check to complete the Daily Quest(Current stage ).
                    if (StaticData.QuestData.Instance.GetArrQuest.ContainsKey(_mission.idnr))
                    {
                        if (_mission.progress >= StaticData.QuestData.Instance.GetArrQuest[_mission.idnr].TypeNum)
                        {
                            UIPanelForeground.Instance.obNoticQuest.SetActive(true);
                            // Counted once, on the pickup that reaches the target, as the kill path does.
                            if (oldV < StaticData.QuestData.Instance.GetArrQuest[_mission.idnr].TypeNum)
                                UIPanelDayQuest.IncreaseDayQuest(UIPanelDayQuest.eType.NormalQuest);
                        }
                    }
					
					mainPanel.CurrentQuest[i] = _mission;

                    // Sort and save
                    mainPanel.SortQuestData();
                    mainPanel.SaveMissionData();
					// Only the first quest with this id advances.
					break;
				}
			}
			
                  
			if(_isMainQuestProgress)  
				mainPanel.StartCoroutine("UpdateQuestMenu", true);
			
			UIPanelMain._isNeedLabelUpdate = true;

			DestroyImmediate(gameObject);
		}
	}
	
	void EndAnimation(SpriteAnimationEvent e)
    {
	}
}
