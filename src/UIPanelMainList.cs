/*
 * Builds and maintains one scrolling NGUI list of rows under m_grid, whose content m_type selects
 * from quests, evolutions, abilities, colleagues or shop items. Start calls initializeList, which
 * clones the m_obListChild template once per data entry and then hides the template, except for
 * Evolution, which adopts rows already in the scene. Each row's GameObject is kept in m_arrList,
 * and the later add, refresh, remove and clear calls keep that list matched to the grid's
 * children. After each of these calls the grid is flagged to lay out again. Awake records the
 * panel's starting scroll state so ResetPosition can return to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPanelMainList : MonoBehaviour {

	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private GameObject m_obListChild;
	[SerializeField]
	private UIPanelContentColleague m_teamEditor;
	[SerializeField]
	private UIPanelMain.eContentsType m_type;
	
	/// <summary>
	/// Captured in Awake so that ResetPosition can undo any scrolling.
	/// </summary>
	private Vector3 m_origin_position;
	private Vector2 m_origin_offset;

	private List<GameObject> m_arrList = new List<GameObject>();
	public List<GameObject> arrList{
		get{ return m_arrList; }
	}

	/// <summary>
	/// Name for the next row added by AddContentQuest. It counts up from 100, so added rows get
	/// names like "100" and "101" and do not clash with the index-based names of the initial rows.
	/// </summary>
	private int m_nextQuestRowName = 100;
	
	private void Awake(){
		UIPanel panel = GetComponent<UIPanel>();
		m_origin_offset = panel.clipOffset;
		m_origin_position = transform.localPosition;
	}

	private void Start () {
		initializeList();
	}

	/// <summary>
	/// Re-initializes every existing row each time the panel is shown. Unity calls OnEnable before
	/// Start on the first enable, so m_arrList is still empty then and the loops do nothing; the
	/// Count check guards the Evolution case the same way.
	/// </summary>
	private void OnEnable(){
		switch(m_type){
		case UIPanelMain.eContentsType.Quest:
			foreach(GameObject child in m_arrList){
				UIPanelContentQuest content = child.GetComponent<UIPanelContentQuest>();
				content.initialize();
			}
			break;
			
		case UIPanelMain.eContentsType.Evolution:
			if( m_arrList.Count > 0 ){
				m_arrList[0].GetComponent<UIPanelContentEvolution>().initialize();
				m_arrList[1].GetComponent<UIPanelContentEvolution>().initialize();
				m_arrList[2].GetComponent<UIPanelContentEvolution>().initialize();
				m_arrList[3].GetComponent<UIPanelContentEvolution>().initialize();
			}
			break;
			
		case UIPanelMain.eContentsType.Abillity:
			foreach(GameObject child in m_arrList){
				UIPanelContentAbility content = child.GetComponent<UIPanelContentAbility>();
				content.initialize();
			}
			break;
			
		case UIPanelMain.eContentsType.Colleague:
			m_teamEditor.initializeHead();
			foreach(GameObject child in m_arrList){
				UIPanelContentColleague content = child.GetComponent<UIPanelContentColleague>();
				content.initialize();
			}
			break;
			
		case UIPanelMain.eContentsType.Shop:
			foreach(GameObject child in m_arrList){
				UIPanelContentShop content = child.GetComponent<UIPanelContentShop>();
				content.initialize();
			}
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Appends rows to m_arrList without clearing it first, so calling it again adds a second set
	/// unless Clear runs before it.
	/// </summary>
	public void initializeList(){
		switch(m_type){
		case UIPanelMain.eContentsType.Quest:
			UIPanelMain panel = GameRuns.Instance.m_panelMain;
			for( int i = 0; i < panel.CurrentQuest.Count; i++ ){
				GameObject obCurContent = CreateChildPrefabs(m_obListChild, i);
				UIPanelContentQuest content = obCurContent.GetComponent<UIPanelContentQuest>();
				content.initialize(panel.CurrentQuest[i].idnr);
				
				m_arrList.Add(obCurContent);
			}
			
			m_obListChild.SetActive(false);
			break;
			
		case UIPanelMain.eContentsType.Evolution:
			// Evolution rows are not cloned: this adopts every active UIPanelContentEvolution
			// component found in the scene.
			UIPanelContentEvolution[] arrEvolutionContent = GameObject.FindObjectsOfType<UIPanelContentEvolution>();
			foreach( UIPanelContentEvolution evoContent in arrEvolutionContent ){
				evoContent.initialize();
				
				m_arrList.Add(evoContent.gameObject);
			}
			break;
			
		case UIPanelMain.eContentsType.Abillity:
			for( int i = 0; i < StaticData.AbilityData.Instance.GetArrAbility.Count; i++ ){
				GameObject obCurContent = CreateChildPrefabs(m_obListChild, i);
				UIPanelContentAbility content = obCurContent.GetComponent<UIPanelContentAbility>();
				content.initialize(StaticData.AbilityData.Instance.GetArrAbility[i]);
				
				m_arrList.Add(obCurContent);
			}
			
			m_obListChild.SetActive(false);
			break;
			
		case UIPanelMain.eContentsType.Colleague:
			m_teamEditor.gameObject.SetActive(true);
			m_teamEditor.initializeHead();
			
			// Rows are created only for armies whose level is above zero. Each row is named i + 1
			// but reads colleague data at index i; for example, i = 2 gives row "003" with entry
			// 2. AddContentSummonArmy relies on the same offset.
			for( int i = 0; i < GameDefine.Define._armyLv.GetSize(); i++ ){
				int lv = GameDefine.Define._armyLv.At(i);
				if( lv > 0 ){
					GameObject obCurContent = CreateChildPrefabs(m_obListChild, i + 1);
					UIPanelContentColleague content = obCurContent.GetComponent<UIPanelContentColleague>();
					content.initialize(StaticData.ColleagueData.Instance.GetArrColleague[i]);
					
					m_arrList.Add(obCurContent);
				}
			}
			
			m_obListChild.SetActive(false);
			break;
			
		case UIPanelMain.eContentsType.Shop:
			for( int i = 0; i < StaticData.ShopData.Instance.GetArrShop.Count; i++ ){
				// When video is disabled, shop entries 0 to 2 are skipped, so the first row
				// created is named "003".
				if( !GameDefine.Define._isEnableVideo && i <= 2 ){
					continue;
				}
				
				GameObject obCurContents = CreateChildPrefabs(m_obListChild, i);
				UIPanelContentShop contents = obCurContents.GetComponent<UIPanelContentShop>();
				contents.initialize(StaticData.ShopData.Instance.GetArrShop[i]);
				
				m_arrList.Add(obCurContents);
			}
			m_obListChild.SetActive(false);
			break;
			
		default:
			break;
		}
		
		m_grid.repositionNow = true;
	}

	/// <summary>
	/// Clones the template, activates the clone and parents it to the grid with unit scale at the
	/// origin. The name is the index zero-padded to three digits, so 7 becomes "007".
	/// </summary>
	private GameObject CreateChildPrefabs(GameObject source, int index){
		GameObject child = Instantiate(source);
		child.SetActive(true);
		child.name = index.ToString("D3");
		child.transform.parent = m_grid.transform;
		child.transform.localScale = Vector3.one;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>
	/// idnr is one-based, matching the i + 1 row names in initializeList: idnr 3 reads colleague
	/// entry 2 and is named "003".
	/// </summary>
	public void AddContentSummonArmy(int idnr){
		GameObject obCurContents = CreateChildPrefabs(m_obListChild, idnr);
		UIPanelContentColleague contents = obCurContents.GetComponent<UIPanelContentColleague>();
		
		contents.initialize(StaticData.ColleagueData.Instance.GetArrColleague[idnr - 1]);

		m_arrList.Add(obCurContents);

		m_grid.repositionNow = true;
	}
	
	/// <summary>
	/// Redraws the first colleague row whose data ID equals idnr by passing its own data back to
	/// initialize. Rows without a colleague component are skipped.
	/// </summary>
	public void ChangeContentSummonArmy(int idnr){
		foreach( GameObject child in m_arrList ){
			UIPanelContentColleague contents = child.GetComponent<UIPanelContentColleague>();
			if( contents != null ){
				if( contents.GetData.ID == idnr ){
					contents.initialize(contents.GetData);
					break;
				}
			}
		}
	}

	public void AddContentQuest(GameDefine.iMission mission){
		UIPanelMain pan = GameRuns.Instance.m_panelMain;

		var child = CreateChildPrefabs(m_obListChild, m_nextQuestRowName++);
		child.transform.localPosition = new Vector3(0, 0, 0);
		child.GetComponent<UIPanelContentQuest>().initialize(mission.idnr);
	
		m_arrList.Add( child );


		m_grid.repositionNow = true;		
	}
	
	/// <summary>
	/// Destroys the first quest row whose Idnr matches and removes it from the list. It stops at
	/// that row, so the index shift caused by RemoveAt never affects the loop.
	/// </summary>
	public void RemoveContentQuest(int idnr){
		for( int i = 0; i < m_arrList.Count; i++ ){
			UIPanelContentQuest contents = m_arrList[i].GetComponent<UIPanelContentQuest>();
			if( contents.Idnr == idnr ){
				Destroy(contents.gameObject);
				m_arrList.RemoveAt(i);
				break;
			}
		}
		
		m_grid.repositionNow = true;
	}
	
	public void SetTeamEditorPortrait(int i, Texture tex){
		m_teamEditor.SetTeamIcon(i, tex);
	}
	
	/// <summary>
	/// Destroys every row and empties the list. The template itself is not in m_arrList, so it
	/// survives.
	/// </summary>
	public void Clear(){
		for( int i = 0; i < m_arrList.Count; i++ ){
			Destroy(m_arrList[i].gameObject);
		}
		m_arrList.Clear();
		
		m_grid.repositionNow = true;
	}

	/// <summary>
	/// Restores the clip offset and position recorded in Awake and moves the given bar back to
	/// zero.
	/// </summary>
	public void ResetPosition(UIProgressBar bar){
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipOffset = m_origin_offset;
		transform.localPosition = m_origin_position;
		bar.value = 0.0f;
		
		m_grid.repositionNow = true;
	}
	
	/// <summary>
	/// Animates the bar from 0.01 up to val, adding smoothDeltaTime times 10 every 0.01 s and
	/// clamping on the last step. With a smoothDeltaTime of 0.016, each step adds 0.16, so a target
	/// of 0.5 goes 0.17, 0.33, 0.49, then clamps to 0.5.
	/// </summary>
	private IEnumerator SetScrollBarValue(UIProgressBar scroll, float val){
		scroll.value = 0.01f;
		yield return new WaitForSeconds(0.01f);
		
		bool isStop = false;
		while(true){
			yield return new WaitForSeconds(0.01f);
			
			float barValue = scroll.value;
			barValue += Time.smoothDeltaTime * 10.0f;
			
			if( barValue >= val ){
				barValue = val;
				isStop = true;
			}
			
			scroll.value = barValue;
			
			if( isStop ){
				break;
			}
		}
		
		m_grid.repositionNow = true;
	}
}
