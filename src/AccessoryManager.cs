/*
 * Keeps the player's accessory bag as a list of slots, where an itemID of 0 marks a free slot, and
 * rolls new accessories from per-grade stat ranges. Instance creates the manager on first use and
 * keeps it across scene loads. Start fills the bag with Define._invenCount free slots unless the
 * list already has entries, then loads the grade table from an encrypted XML resource. CreateItem
 * rolls an iAccessory against that table and puts it in the first free slot. toJsonString and
 * fromJsonString save and restore the whole slot list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using GameDefine;

public class AccessoryManager : MonoBehaviour {

	/// <summary>
	/// Awake runs as soon as the getter adds the component, but Start runs later, so an item rolled
	/// before then reads zeroed grade ranges.
	/// </summary>
	public static AccessoryManager Instance
	{
		get {
			if(_instance == null)
			{
				GameObject ob = new GameObject("AccessoryManager");
				_instance = ob.AddComponent<AccessoryManager>();
				DontDestroyOnLoad(ob);
			}
			return _instance;
		}
	}

	public List<iAccessory> GetItems{get{return m_arrItems;}}

	List<iAccessory> m_arrItems = new List<iAccessory>();

	/// <summary>
	/// Holds one range record per grade, in the order the file gives them; iAccessory.Create reads
	/// entry grade-1, so valid grades are 1 to 7.
	/// </summary>
	iGradePoint[] m_pointinfo = new iGradePoint[7];
	static AccessoryManager _instance = null;
	static Dictionary<string, int> gt;
	void Awake()
	{

	}

	void Start () {
		// A list already restored through fromJsonString is kept as it is.
		if(m_arrItems.Count == 0)
		{
			for (int i = 0; i < Define._invenCount.Int; i++) {
				iAccessory accessory = new iAccessory();
				m_arrItems.Add(accessory);
			}
		}

		LoadGradePointInfo();
	}

	public bool isBagFull()
	{
		bool isFull = true;
		for (int i = 0; i < m_arrItems.Count; i++) {
			if(m_arrItems[i].itemID == 0)
			{
				isFull = false;
				break;
			}
		}

		return isFull;
	}

	/// <summary>
	/// Each Node start tag begins a fresh record, and its end tag stores that record at the next
	/// index, so the nth Node serves grade n whatever its Grade child says. A child element's name
	/// picks the field, and the Read that follows moves onto the text node whose Value holds the
	/// number or the range.
	/// </summary>
	void LoadGradePointInfo()
	{
		TextAsset textPar = Resources.Load<TextAsset>("Data/HLItemGrade");
		if(textPar != null)
		{
			iGradePoint info = new iGradePoint();
			bool isBegin = false;
			int i = 0;
			string stringPar = PushEncryptor.Decrypt(textPar.text);
			MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(stringPar));
			XmlReader reader = XmlReader.Create(stream);
			while(reader.Read())
			{
				if(reader.Name == "Node")
				{
					if(reader.NodeType == XmlNodeType.Element)
					{
						isBegin = true;
						info = new iGradePoint();
					}
					else if(reader.NodeType == XmlNodeType.EndElement)
					{
						isBegin = false;
						// iGradePoint is a struct, so the array receives a copy that later edits
						// to info cannot change.
						m_pointinfo.SetValue(info, i++);
					}
				}

				if(isBegin && reader.NodeType == XmlNodeType.Element)
				{
					switch(reader.Name)
					{
						case "Grade" :
							if(reader.Read())
							{
								info.Grade = Convert.ToInt32(reader.Value);
							}
							break;
						case "ArmyLvUP" :
							if(reader.Read())
							{
								info.ArmyLvUP = Convert.ToInt32(reader.Value);
							}
							break;
						case "AttackSpeed":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minAttackSpeed, ref info.maxAttackSpeed);
							}
							break;
						case "AttackPowerPoint":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minAttackPowerPoint, ref info.maxAttackPowerPoint);
							}
							break;
						case "AttackPowerPercent":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minAttackPowerPercent, ref info.maxAttackPowerPercent);
							}
							break;
						case "CriticalPoint":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minCriticalPoint, ref info.maxCriticalPoint);
							}
							break;
						case "CriticalDamage":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minCriticalDamage, ref info.maxCriticalDamage);
							}
							break;
						case "HealthPoint":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minHealthPoint, ref info.maxHealthPoint);
							}
							break;
						case "HealthPercent":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minHealthPercent, ref info.maxHealthPercent);
							}
							break;
						case "AvoidPoint":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minAvoidPoint, ref info.maxAvoidPoint);
							}
							break;
						case "AutoHPRestore":
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minAutoHPRestore, ref info.maxAutoHPRestore);
							}
							break;
						case "EnemyGoldIncrease" :
							if(reader.Read())
							{
								ParserPointText(reader.Value ,ref info.minEnemyGoldIncrease, ref info.maxEnemyGoldIncrease);
							}
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Example: "[1, 3]" loses its brackets and spaces and becomes "1,3", which gives min 1 and max
	/// 3. With fewer than two parts, min and max keep their earlier values, which are zero for a
	/// fresh record.
	/// </summary>
	void ParserPointText(string strText, ref int min, ref int max)
	{
		//[1, 3]
		strText = strText.Replace("[",string.Empty);
		strText = strText.Replace("]",string.Empty);
		strText = strText.Replace(" ",string.Empty);

		string[] sep = strText.Split(',');
		if(sep.Length < 2)
		{
			return;
		}
		min = int.Parse(sep[0]);
		max = int.Parse(sep[1]);
	}

	public struct iGradePoint
	{
		public int Grade;
		public int minAttackSpeed;
		public int maxAttackSpeed;
		public int minAttackPowerPoint;
		public int maxAttackPowerPoint;
		public int minAttackPowerPercent;
		public int maxAttackPowerPercent;
		public int minCriticalPoint;
		public int maxCriticalPoint;
		public int minCriticalDamage;
		public int maxCriticalDamage;
		public int minHealthPoint;
		public int maxHealthPoint;
		public int minHealthPercent;
		public int maxHealthPercent;
		public int minAvoidPoint;
		public int maxAvoidPoint;
		public int minAutoHPRestore;
		public int maxAutoHPRestore;
		public int minEnemyGoldIncrease;
		public int maxEnemyGoldIncrease;
		public int ArmyLvUP;
	}

	/// <summary>
	/// 아이템 생성. 만들어졌으면 해당인덱스 리턴. 실패시 -1 리턴
	/// </summary>
	public int CreateItem(int grade, bool isNeck, ref iAccessory accessory)
	{
		// The item is rolled before any free slot is found, so on a full bag it is dropped and
		// accessory is left unchanged. On success, the PlayerPrefs key "NewItem" plus the slot
		// index is set to 1.
		iAccessory accessoryItem = new iAccessory();
		accessoryItem.Create(grade, isNeck, m_pointinfo);
		for (int i = 0; i < m_arrItems.Count; i++) {
			if(m_arrItems[i].itemID == 0)
			{
                PlayerPrefs.SetInt("NewItem" + i, 1);
                accessory = m_arrItems[i] = accessoryItem;
				return i;
			}
		}
		return -1;
	}

	public int GetItemCount()
	{
		int count = 0;
		for (int i = 0; i < m_arrItems.Count; i++) {
			if(m_arrItems[i].itemID > 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Moves occupied slots to the front in their old order and renumbers the equipped pendant and
	/// ring. Both are 1-based slot numbers, with 0 for none. Example: with items at indexes 0 and 2
	/// and pendant 3, the item at index 2 moves to index 1 and the pendant becomes 2. A number that
	/// points at a free slot becomes 0, and so does a ring equal to the pendant, because of the
	/// else-if.
	/// </summary>
	public void SortItemSlot()
	{
		int pendant_id = Define._pendant.Int;
		int ring_id = Define._ring.Int;
		int new_pendant_id = 0;
		int new_ring_id = 0;
		List<iAccessory> newArr = new List<iAccessory>();

		for (int i = 0; i < m_arrItems.Count; i++) {
			iAccessory accessory = new iAccessory();
			newArr.Add(accessory);
		}

		int j = 0;
		for (int i = 0; i < m_arrItems.Count; i++) {
			var item = m_arrItems[i];
			if(item.itemID > 0)
			{
				newArr[j++] = item;
				if(i+1 == pendant_id)
				{
					new_pendant_id = j;
				}
				else if(i+1 == ring_id)
				{
					new_ring_id = j;
				}
			}			
		}
		m_arrItems = newArr;
		Define._pendant.Int = new_pendant_id;
		Define._ring.Int = new_ring_id;
	}

	/// <summary>
	/// Only itemID and grade are cleared; buff and point keep their values, since a slot counts as
	/// free by itemID alone.
	/// </summary>
	public void ResetItem(int index)
	{
		if(index < m_arrItems.Count)
		{
			var item = m_arrItems[index];
			item.grade.Int = 0;
			item.itemID = 0;
			m_arrItems[index] = item;
		}
	}

	/// <summary>
	/// indexPath is a 1-based slot number, where 0 or less means nothing is equipped. The result
	/// sums the points of every entry whose buff type equals bufType.
	/// </summary>
	public int GetItemBuffPoint(int indexPath, eBuffType bufType)
	{
		int value = 0;
		if(indexPath > 0)
		{
			iAccessory item = Instance.GetItem(indexPath-1);

			for (int i = 0; i < item.buff.Length; i++) {
				if(item.buff[i] == (int)bufType)
				{
					value += item.point.At(i);
				}
			}
		}
		return value;
	}

	public iAccessory GetItem(int index)
	{
		return m_arrItems[index];
	}

	/// <summary>
	/// Example: with 20 slots, number is 5, and 5/5+1 is 2, so the cost is 2*5+5 = 15. Integer
	/// division raises the cost by 5 every 5 slots.
	/// </summary>
	public int GetBagExtendCost()
	{
		int number = Define._invenCount.Int - 15;
		return ( number/5 + 1)*5 + 5;
	}

	/// <summary>
	/// Free slots are written too, so fromJsonString rebuilds the same slot count.
	/// </summary>
	public string toJsonString()
	{
		List<object> list = new List<object>();
		for (int i = 0; i < m_arrItems.Count; i++) {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("Grade", m_arrItems[i].grade.Int);
			dic.Add("ItemID", m_arrItems[i].itemID);
			dic.Add("Type", m_arrItems[i].buff);
			dic.Add("Point", m_arrItems[i].point.ToIntArray());
			list.Add(dic);
		}
		Dictionary<string, object> itemDict = new Dictionary<string, object>();
		itemDict.Add("TotalCount", m_arrItems.Count);
		itemDict.Add("Data", list);

		return MiniJSON.Json.Serialize(itemDict);
	}

	public void fromJsonString(string strJson)
	{
		m_arrItems.Clear();
		Dictionary<string, object> itemRootDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(strJson);

		// Convert.ToInt32 accepts whatever boxed numeric type the JSON parser produced.
		int totalCount = Convert.ToInt32(itemRootDict["TotalCount"]);
		List<object> arrItem = (List<object>)(itemRootDict["Data"]);
		for (int i = 0; i < totalCount; i++) {

			Dictionary<string, object> dicItem = (Dictionary<string, object>)arrItem[i];
			iAccessory item = new iAccessory();
			item.grade.Int = Convert.ToInt32(dicItem["Grade"]);
			item.itemID = Convert.ToInt32(dicItem["ItemID"]);
			List<object> arrItemType = (List<object>)dicItem["Type"];
			List<object> arrPoint = (List<object>)dicItem["Point"];

			// Reads at most seven pairs, and only while both the Type and Point lists still have
			// entries; the remaining entries stay 0.
			for (int j = 0; j < 7; j++) {
				if(j < arrItemType.Count && j < arrPoint.Count)
				{
					item.buff[j] = Convert.ToInt32(arrItemType[j]);
					item.point.SetAt(j, Convert.ToInt32(arrPoint[j]));
				}
			}

			m_arrItems.Add(item);
		}
	}

	/// <summary>
	/// Represents one bag slot. grade is the number of rolled stats, and buff and point are
	/// parallel arrays holding each stat's eBuffType value and its amount.
	/// </summary>
	public class iAccessory
	{

		public int			itemID;

		public AntiHackInt grade = new AntiHackInt(0);
		public int[] buff = new int[7];
		public AntiHackIntArray point = new AntiHackIntArray(7);

		// 각 상황을 리스트로 만들어서 그 중 슬롯 갯수 만큼 리스트에서 제거한 후 입력한다.
		private void AddArrBuf(ref List<eBuffType> arrBuf, bool isNeck)
		{
			arrBuf.Add(eBuffType.Attack_Point);
			arrBuf.Add(eBuffType.Attack_Percent);
			arrBuf.Add(eBuffType.Health_Point);
			arrBuf.Add(eBuffType.Health_Percent);
			arrBuf.Add(eBuffType.Critical_Percent);
			arrBuf.Add(eBuffType.Critical_Damage);
			arrBuf.Add(eBuffType.Avoid_Percent);
			arrBuf.Add(eBuffType.ObtainGold_Percent);
			arrBuf.Add(eBuffType.AttackSpeed);
			arrBuf.Add(eBuffType.HealthRegen);

			if(isNeck)
			{
				arrBuf.Add(eBuffType.ColleagueLvAdd);
			}
		}

		public void Create(int nGrade, bool isNeck, iGradePoint[] info)
		{
			grade.Int = nGrade;
			// nGrade must be 1 to 7, because info is indexed at nGrade-1 and buff and point hold
			// seven entries.
			iGradePoint fix_info = info[nGrade-1];

			List<eBuffType> arrBuffTypeForACI = new List<eBuffType>();	// 아이템 타입 변수( grade만큼 채워진다.)
			AddArrBuf(ref arrBuffTypeForACI, isNeck);

			for(int i=0; i<grade.Int; ++i)
			{
				// Each pick removes its type, so no stat repeats on one item. The int overload of
				// Random.Range excludes its upper bound, so an amount falls from min to max-1, or
				// is exactly min when the two are equal.
				int idx = UnityEngine.Random.Range(0, arrBuffTypeForACI.Count);
				buff[i] = (int)arrBuffTypeForACI[idx];
				arrBuffTypeForACI.RemoveAt(idx);

				switch((eBuffType)buff[i])
				{
				case eBuffType.Attack_Point:	point.SetAt(i, UnityEngine.Random.Range(fix_info.minAttackPowerPoint,		fix_info.maxAttackPowerPoint));		break;
				case eBuffType.Attack_Percent:	point.SetAt(i, UnityEngine.Random.Range(fix_info.minAttackPowerPercent,	fix_info.maxAttackPowerPercent));	break;
				case eBuffType.Health_Point:	point.SetAt(i, UnityEngine.Random.Range(fix_info.minHealthPoint,			fix_info.maxHealthPoint));			break;
				case eBuffType.Health_Percent:	point.SetAt(i, UnityEngine.Random.Range(fix_info.minHealthPercent,		fix_info.maxHealthPercent));		break;
				case eBuffType.Critical_Percent:point.SetAt(i, UnityEngine.Random.Range(fix_info.minCriticalPoint,		fix_info.maxCriticalPoint));		break;
				case eBuffType.Critical_Damage: point.SetAt(i, UnityEngine.Random.Range(fix_info.minCriticalDamage,		fix_info.maxCriticalDamage));		break;
				case eBuffType.Avoid_Percent:	point.SetAt(i, UnityEngine.Random.Range(fix_info.minAvoidPoint,			fix_info.maxAvoidPoint));			break;
				case eBuffType.ObtainGold_Percent:point.SetAt(i, UnityEngine.Random.Range(fix_info.minEnemyGoldIncrease,	fix_info.maxEnemyGoldIncrease));	break;
				case eBuffType.AttackSpeed:		point.SetAt(i, UnityEngine.Random.Range(fix_info.minAttackSpeed,			fix_info.maxAttackSpeed));			break;
				case eBuffType.HealthRegen:		point.SetAt(i, UnityEngine.Random.Range(fix_info.minAutoHPRestore,		fix_info.maxAutoHPRestore));		break;
				case eBuffType.ColleagueLvAdd:	
					if(fix_info.ArmyLvUP == 0)
					{
						// ColleagueLvAdd has already been removed from the list, so stepping back
						// makes the next pass reroll this slot from the remaining types.
						i--;
					}
					else
					{
						point.SetAt(i, 1); 
					}
					break;
				}
			}

			SetItemID(isNeck);
		}

		/// <summary>
		/// The first rolled type picks a base ID, with a separate value for neck items. From grade
		/// 2 up, two stats from the same pair (attack, health or critical) override the base ID,
		/// checked in that order. Example: Attack_Point, Health_Point, Attack_Percent gives attack
		/// 2, and so 35 or 22.
		/// </summary>
		void SetItemID(bool isNeck)
		{
			switch ((eBuffType)buff[0])
			{
			case eBuffType.Attack_Point:
			case eBuffType.Attack_Percent:
				itemID = isNeck ? 26 : 13;
				break;
			case eBuffType.Health_Point:
			case eBuffType.Health_Percent:
				itemID = isNeck ? 29 : 16;
				break;
			case eBuffType.Critical_Percent:
			case eBuffType.Critical_Damage:
				itemID = isNeck ? 28 : 15;
				break;
			case eBuffType.Avoid_Percent:
				itemID = isNeck ? 31 : 18;
				break;
			case eBuffType.ObtainGold_Percent:
				itemID = isNeck ? 34 : 21;
				break;
			case eBuffType.AttackSpeed:
				itemID = isNeck ? 27 : 14;
				break;
			case eBuffType.HealthRegen:
				itemID = isNeck ? 30 : 17;
				break;
			case eBuffType.ColleagueLvAdd:
				itemID = isNeck ? 33 : 20;
				break;
			default:
				break;
			}

			int grade = this.grade.Int;
			if(grade > 1)
			{
				int attack = 0;
				int health = 0;
				int critical = 0;

				for (int i = 0; i < grade; i++) {
					eBuffType type = (eBuffType)buff[i];
					if(type == eBuffType.Attack_Point || type == eBuffType.Attack_Percent)
					{
						attack++;
					}
					else if(type == eBuffType.Health_Point || type == eBuffType.Health_Percent)
					{
						health++;
					}
					else if(type == eBuffType.Critical_Percent || type == eBuffType.Critical_Damage)
					{
						critical++;
					}
				}

				if(attack >= 2)
				{
					itemID = isNeck ? 35 : 22;
				}
				else if(health >= 2)
				{ 
					itemID = isNeck ? 37 : 24;
				}
				else if(critical >= 2)
				{
					itemID = isNeck ? 36 : 23;
				}
			}
		}
	}
}
