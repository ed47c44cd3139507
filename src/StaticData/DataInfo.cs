/*
 * Holds the row types for static game data: quests, evolutions, colleagues and shop items. Reward
 * and cost fields use AntiHackInt and AntiHackLong; the structs set these only in initialize(),
 * while iEvolution sets them in its constructor. Icons are loaded by name from Resources.
 */
using UnityEngine;
using GameDefine;

namespace StaticData
{
	public struct iQuest 
	{
		public int ID;
		public int MainType;
		public int SubType;
		public int TypeNum;
		public int RewardType;
		public AntiHackInt RewardNum;
		public string Name;
		public string Desc;
		public string OrderCode;
		public string CompleteDesc;
		public string IconName;
		public bool IsMainQuest;
		public int AppearanceType;
		
		public void initialize() 
		{
			RewardNum = new AntiHackInt (0);
		}
		public Texture GetIcon() {
			// Resources.Load returns null when nothing is found at the path, and the as cast
			// yields null for non-Texture assets.
			return Resources.Load ("Texture/Quest/" + IconName) as Texture;
		}
	}
	
	public class iEvolution 
	{
		public int ID;
		public int Soul1Type;
		public int Soul2Type;
		public int Soul3Type;
		public int Soul1Cost;
		public int Soul2Cost;
		public int Soul3Cost;
		public AntiHackLong Cost;
		public AntiHackInt AttackPoint;
		public AntiHackInt AttackSpeed;
		public AntiHackInt CriticalPoint;
		public AntiHackInt CriticalDamage;
		public string NameCode;
		public string IconName;
		public iEvolution() 
		{
			Cost = new AntiHackLong(0);
			AttackPoint = new AntiHackInt (0);
			AttackSpeed = new AntiHackInt (0);
			CriticalPoint = new AntiHackInt (0);
			CriticalDamage = new AntiHackInt (0);
		}
		public long GetRebirthCost() 
		{
			long Less = 0;
			long Result = Cost.Long;
			// Weapon cost ability level times its UpdradePoint is taken as a percent discount:
			// Cost 1000, level 3, UpdradePoint 5 gives 15%, Less 150, result 850.
			if(GameDefine.Define._abilityLv.At((int)GameDefine.eAbilityType.WeaponCost) > 0) 
			{
				Less = (long)((float)Result * 
					((float)(GameDefine.Define._abilityLv.At((int)GameDefine.eAbilityType.WeaponCost) * 
						AbilityData.Instance.GetArrAbility[(int)GameDefine.eAbilityType.WeaponCost].UpdradePoint) * 0.01f));
				Result -= Less;
			}
			// A discount above 100% would go negative, so the cost is clamped to 0.
			if(Result < 0)
			{
				Result = 0;
			}
			
			return Result;
		}
	}
	
	public struct iColleague 
	{
		public int ID;
		public int BuffType1;
		public int BuffType2;
		public int Attribute1Point;
		public int Attribute2Point;
		public int AtrributeUP1;
		public int AtrributeUP2;
		public int AttackPower;
		public int AttackPowerUP;
		public int MaxLv;
		public int HateID;
		public string NameCode;
		public string IconName;
		
		public Texture GetIcon(bool isSuper) 
		{
			// IDs are 1-based while icon files are numbered from 00: ID 1 with isSuper loads
			// play_armyx_icon00.
			int Num = ID - 1;
			string Name = ((isSuper)? "play_armyx_icon" : "play_army_icon") + Num.ToString("D2");
			return Resources.Load ("Texture/Army/" + Name) as Texture;
		}
	}

	public struct iShop 
	{
		public int ID;
		public AntiHackInt UseStoneNum;
		public AntiHackInt UseSealNum;
		public AntiHackInt SuperRebirthTicket;
		public string NameCode;
		public string DescCode;
		public string IconName;

		public void initialize()
		{
			UseStoneNum = new AntiHackInt (0);
			UseSealNum = new AntiHackInt (0);
			SuperRebirthTicket = new AntiHackInt (0);
		}
	}
}
