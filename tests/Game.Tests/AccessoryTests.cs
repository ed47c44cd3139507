/*
 * Drives the accessory screens with Play's clicks on named UI objects, then checks the results in
 * AccessoryManager, the Define counters and the shown labels. Each test starts with Enter, which
 * launches a fresh game, waits for the main scene and sets the seal and stone counts. FillForMix
 * adds a fixed set of items and opens the mix panel. Items are also made directly with CreateItem
 * and freed with ResetItem, so a test controls what sits in each slot. GetItem and the Cell names
 * count slots from 0, while the pendant and ring marks hold the slot plus one, with 0 meaning
 * nothing is worn.
 */
using System.Linq;
using GameDefine;
using UnityEngine;
using Xunit;
using static Play;

// Accessories (draw, drop, select, equip, sell, sort, new marks), mixing, bag expansion and wings.
[Collection("Engine")]
public class AccessoryTests
{
	static AccessoryManager Bag { get { return AccessoryManager.Instance; } }

	// A fresh player past the prologue and the tutorial, in the main scene, with the given seals and stones.
	static void Enter(int seals, int stones)
	{
		Start();
		// Retries for up to 20 waits until the GameRuns scene is loaded and GPlayer.Instance
		// exists; if that never happens, the loop just ends and later asserts fail instead.
		for (int i = 0; i < 20 && (Application.loadedLevelName != "GameRuns" || GPlayer.Instance == null); i++) GameHost.Wait(1);
		InGame(1);
		Define._sealCount.Int = seals;
		Define._stoneCount.Int = stones;
	}

	[Fact]
	public void DrawSelectEquipUnequipSellAndSortInTheBag()
	{
		Enter(300, 0);
		Click("m_btnAccessory");
		// Button 1 costs 200 seals and draws grades 2 to 6, so 300 - 200 leaves the 100 asserted
		// below.
		Click("m_btnGacha[1]");
		GameHost.Wait(1);
		Assert.Equal(100, Define._sealCount.Int);
		var item = Bag.GetItem(0);
		int grade = item.grade.Int;
		Assert.InRange(grade, 2, 6);
		Assert.Equal(Localization.Get(StaticData.ItemData.Instance.GetArrItem[item.itemID].NameCode), Label("PanelAccessoryMixResult/m_strName"));
		Click("PanelAccessoryMixResult/m_btnExit");
		// A fresh draw lands in slot 0 and keeps the new mark until it is selected.
		Assert.True(Active("Cell00/m_obNew"));

		// Button 0 costs 50 seals: 100 - 50 = 50.
		Click("m_btnGacha[0]");
		Click("PanelAccessoryMixResult/m_btnExit");
		Assert.Equal(50, Define._sealCount.Int);
		Assert.Equal(2, Bag.GetItemCount());

		Click("Cell00");
		Assert.False(Active("Cell00/m_obNew"));
		Assert.False(PlayerPrefs.HasKey("NewItem0"));
		long attack = GPlayer.Instance.GetLastAttackPoint(), health = GPlayer.Instance.maxHealthPoint;
		// Buff slot 0 is forced to 250 health, so equipping has an exact expected effect whatever
		// the draw rolled.
		item.buff[0] = (int)eBuffType.Health_Point;
		item.point.SetAt(0, 250);
		Click("m_btnEquip");
		Assert.Equal(health + 250, GPlayer.Instance.maxHealthPoint);
		bool neck = StaticData.ItemData.Instance.GetArrItem[item.itemID].Type == 2;
		// The item in slot 0 gives a mark of 1; its Type decides which mark, 2 being a pendant.
		Assert.Equal(1, neck ? Define._pendant.Int : Define._ring.Int);
		Assert.True(Active("Cell00/m_obCheck"));
		// Only a lower bound is checked: the new attack must be at least the old one plus the
		// item's Attack_Point buff.
		int buff = Bag.GetItemBuffPoint(1, eBuffType.Attack_Point);
		Assert.True(GPlayer.Instance.GetLastAttackPoint() >= attack + buff);
		GameHost.Click("m_btnUnEquip");
		Assert.Equal(0, Define._pendant.Int + Define._ring.Int);
		Assert.Equal(health, GPlayer.Instance.maxHealthPoint);	// at once, not at the next second's refresh

		// Sell the first, then sort: the second moves to the front.
		var second = Bag.GetItem(1);
		Click("Cell00");
		Click("m_btnSell");
		Click("PanelMessageBox/m_btnOK");
		// Sale prices are indexed by grade - 1. For example, a grade-3 item sold with 50 seals
		// left gives 50 + 5 = 55.
		Assert.Equal(50 + new[] { 2, 4, 5, 16, 32, 64, 128 }[grade - 1], Define._sealCount.Int);
		// Selling empties the slot, which reads back as itemID 0.
		Assert.Equal(0, Bag.GetItem(0).itemID);
		Click("m_btnBagSort");
		// The same reference comes back, so sorting moves the item object itself to the front.
		Assert.Same(second, Bag.GetItem(0));
		Assert.Equal(Localization.Get(StaticData.ItemData.Instance.GetArrItem[second.itemID].NameCode), Label("PanelAccessory/m_strItemName"));
	}

	[Fact]
	public void AnAccessoryDroppedInBattleGoesToTheBagAndLightsTheButton()
	{
		Enter(0, 0);
		// Queues one accessory drop code on the game's drop list; an item that comes in this way
		// has grade 1 to 3.
		GameRuns.Instance.GetDropItem.Add((int)eItemType.Accessory);
		GameHost.Wait(5);
		Assert.Equal(1, Bag.GetItemCount());
		Assert.InRange(Bag.GetItem(0).grade.Int, 1, 3);
		Assert.True(GameRuns.Instance.m_panelMain.m_obAccessoryNotic.activeSelf);
		Click("m_btnAccessory");
		Assert.False(GameRuns.Instance.m_panelMain.m_obAccessoryNotic.activeSelf);
		// Opening the bag focuses the dropped item's cell and clears the main-screen notice.
		Assert.True(Active("Cell00/m_obFocus"));
		Assert.Empty(Engine.Exceptions);
	}

	// Slot 0 a grade-1 ring, slots 1-5 grade-2 necks; the mix is opened from slot 3.
	static void FillForMix()
	{
		var made = new AccessoryManager.iAccessory();
		Bag.CreateItem(1, false, ref made);
		for (int i = 0; i < 5; i++) Bag.CreateItem(2, true, ref made);
		Click("m_btnAccessory");
		Click("Cell03");
		Click("m_btnMix");
	}

	[Fact]
	public void FiveMaterialsMixIntoOneOfTheNextGrade()
	{
		Enter(0, 0);
		FillForMix();
		// D4 pads the number to the grid entry names: 1 gives m_grid/0001, and so on up to 0005.
		for (int i = 1; i <= 5; i++) Click("m_grid/" + i.ToString("D4"));
		// The fifth material slot (index 4) is filled, so all five picks were taken.
		Assert.True(Active("m_slotMaterial[4]"));
		Click("m_btnMixOK");
		GameHost.Wait(1);
		// The five pendants are used up, leaving the ring and the new item: 6 - 5 + 1 = 2.
		Assert.Equal(2, Bag.GetItemCount());
		var made = Bag.GetItem(1);
		Assert.Equal(3, made.grade.Int);
		Assert.Equal(2, StaticData.ItemData.Instance.GetArrItem[made.itemID].Type);
		Assert.Equal(Localization.Get(StaticData.ItemData.Instance.GetArrItem[made.itemID].NameCode), Label("PanelAccessoryMixResult/m_strName"));
		Assert.Equal("3", Label("PanelAccessoryMixResult/m_strGrade"));
		Assert.False(Active("PanelAccessoryMix"));
		// The new item (in slot 1) is the one chosen: Equip puts it on.
		Click("PanelAccessoryMixResult/m_btnExit");
		Click("m_btnEquip");
		// The new item sits in slot 1, so the pendant mark is 1 + 1 = 2.
		Assert.Equal(2, Define._pendant.Int);
		Assert.Empty(Engine.Exceptions);
	}

	// Taking a chosen material out leaves four: OK no longer mixes, and no other item is touched.
	[Fact]
	public void RemovingAChosenMaterialStopsTheMix()
	{
		Enter(0, 0);
		FillForMix();
		for (int i = 1; i <= 5; i++) Click("m_grid/" + i.ToString("D4"));
		// Clicking a filled material slot takes that item out again and leaves four.
		Click("m_slotMaterial[2]");
		Click("m_btnMixOK");
		// Nothing was used or made: the ring and the five pendants are all still there.
		Assert.Equal(6, Bag.GetItemCount());
		Assert.True(Active("PanelAccessoryMix"));
		// Picking entry 0003 again restores the fifth material, and the mix then goes through.
		Click("m_grid/0003");
		Click("m_btnMixOK");
		Assert.Equal(2, Bag.GetItemCount());
		Assert.Equal(1, Bag.GetItem(0).grade.Int);
	}

	[Fact]
	public void TheAddCellBuysFiveMoreSlotsForStones()
	{
		Enter(0, 30);
		Click("m_btnAccessory");
		// Cell15 is the add cell after the 15 starting slots; the first extension costs 10 stones.
		Click("Cell15");
		Assert.Equal("x10", Label("PanelInvenAddAsk/m_strCost"));
		Click("PanelInvenAddAsk/m_BtnOK");
		Assert.Equal(20, Define._stoneCount.Int);
		Assert.Equal(20, Define._invenCount.Int);
		Assert.Equal(20, Bag.GetItems.Count);
		// The add cell moves on to Cell20, and Cell19 becomes an ordinary slot.
		Assert.True(Active("Cell20/m_obType[1]"));
		Assert.True(Active("Cell19/m_obType[0]"));
		// The next extension costs 15, up from 10.
		Assert.Equal(15, Bag.GetBagExtendCost());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWingIsPreviewedBoughtEquippedAndUnequipped()
	{
		Enter(60, 100);
		Click("m_btnWing");
		Click("Content01");
		Assert.Equal("Bat Wings", Label("PanelWing/m_strWingName"));
		Click("Content01/m_btnBuy");
		Assert.Equal(0, Define._stoneCount.Int);
		// The m_content wing costs 50 seals: 60 - 50 = 10. Bat Wings took all 100 stones just
		// before.
		Click("m_content/m_btnBuy");
		Assert.Equal(10, Define._sealCount.Int);
		Assert.Equal(new[] { 1, 1, 0 }, Define._haveWing.ToIntArray().Take(3));

		long attack = GPlayer.Instance.GetLastAttackPoint();
		Click("m_content/m_btnEquip");
		// _useWing holds the wing index plus one, with 0 meaning none; Feather Wings adds exactly
		// 10 attack.
		Assert.Equal(1, Define._useWing.Int);
		Assert.True(Active("m_content/m_obSelected"));
		Assert.Equal("Feather Wings", Label("PanelWing/m_strWingName"));
		Assert.Equal(attack + 10, GPlayer.Instance.GetLastAttackPoint());
		Click("Content01/m_btnEquip");
		Assert.False(Active("m_content/m_obSelected"));
		Click("Content01/m_btnUnEquip");
		Assert.Equal(0, Define._useWing.Int);
		Assert.Equal(attack, GPlayer.Instance.GetLastAttackPoint());
		Assert.Empty(Engine.Exceptions);
	}

	// Short of the price, or with a full bag, nothing is spent and nothing is made.
	[Fact]
	public void RefusalsSpendNothing()
	{
		// 49 seals is one short of the 50-seal draw, and 9 stones is below both stone draws (25
		// and 100) and the 10-stone extension.
		Enter(49, 9);
		Click("m_btnAccessory");
		foreach (string b in new[] { "m_btnGacha[0]", "m_btnGacha[1]", "m_btnGacha[2]", "m_btnGacha[3]", "Cell15" }) Click(b);
		Assert.Equal(0, Bag.GetItemCount());
		// Only the last refusal, the extension's, is left on screen, and it names its cost of 10.
		Assert.Equal(Localization.Get("ExtendBag", 10), MessageBox());
		Click("PanelMessageBox/m_btnCenterOK");

		Define._stoneCount.Int = 1000;
		var made = new AccessoryManager.iAccessory();
		// Fifteen items fill all 15 starting slots, so even an affordable draw is refused.
		for (int i = 0; i < 15; i++) Bag.CreateItem(1, false, ref made);
		Click("m_btnGacha[3]");
		Assert.Equal(1000, Define._stoneCount.Int);
		Assert.Equal(Localization.Get("BagFull"), MessageBox());
		Click("PanelMessageBox/m_btnCenterOK");
		Click("m_btnExit");

		Click("m_btnWing");
		Define._sealCount.Int = 49;
		Click("m_content/m_btnBuy");
		Assert.Equal(49, Define._sealCount.Int);
		Assert.Equal(0, Define._haveWing.At(0));
		Assert.Empty(Engine.Exceptions);
	}

	// Buttons 0 and 2 draw grades 1-4 at 40/30/20/10 %, buttons 1 and 3 grades 2-6 at 30/39/22/6/3 %; half are pendants.
	// Prices: 50 and 200 seals, 25 and 100 stones.
	[Fact]
	public void EachDrawButtonHasItsPriceAndGradeOdds()
	{
		Enter(10000, 1250);
		// A fixed seed makes the draws repeatable, so the tolerances below are checked against one
		// known sequence.
		UnityEngine.Random.seed = 11;
		Click("m_btnAccessory");
		var odds = new[] { new[] { 40, 30, 20, 10, 0, 0, 0 }, new[] { 0, 30, 39, 22, 6, 3, 0 } };
		for (int b = 0; b < 4; b++)
		{
			var count = new int[7];
			int necks = 0;
			// There are 40 draws on each seal button and 10 on each stone button. That spends
			// 40*50 + 40*200 = 10000 seals and 10*25 + 10*100 = 1250 stones, exactly the starting
			// amounts, as the last two asserts check.
			for (int n = 0; n < (b < 2 ? 40 : 10); n++)
			{
				Assert.True(GameHost.Click("m_btnGacha[" + b + "]"));
				count[Bag.GetItem(0).grade.Int - 1]++;
				necks += StaticData.ItemData.Instance.GetArrItem[Bag.GetItem(0).itemID].Type == 2 ? 1 : 0;
				// Frees slot 0 so that the next draw lands there too.
				Bag.ResetItem(0);
			}
			for (int g = 0; g < 7; g++)
				if (odds[b % 2][g] == 0) Assert.Equal(0, count[g]); else if (b < 2) Assert.InRange(count[g] - odds[b][g] * 0.4, -8, 8);
			if (b < 2) Assert.InRange(necks, 10, 30);
		}
		Assert.Equal(0, Define._sealCount.Int);
		Assert.Equal(0, Define._stoneCount.Int);
	}

	// An item of grade g carries g different buffs with points from row g of Data/HLItemGrade; the colleague level only
	// on a pendant of a grade whose row allows it (5-7); two attack buffs make the attack item.
	[Fact]
	public void AnItemCarriesOneBuffPerGradeFromItsGradeRow()
	{
		Enter(0, 0);
		// n % 7 and n % 2 cycle together, so over 300 items every grade is made both as a pendant
		// and as a ring.
		for (int n = 0; n < 300; n++)
		{
			int grade = n % 7 + 1;
			bool neck = n % 2 == 0;
			var item = new AccessoryManager.iAccessory();
			Bag.CreateItem(grade, neck, ref item);
			var buffs = item.buff.Take(grade).Select(b => (eBuffType)b).ToList();
			Assert.Equal(grade, buffs.Distinct().Count(b => b != eBuffType.None));
			Assert.Equal(neck ? 2 : 1, StaticData.ItemData.Instance.GetArrItem[item.itemID].Type);
			for (int i = 0; i < grade; i++)
			{
				int p = item.point.At(i);
				// Ranges scale with grade: a grade-3 attack buff is 30 to 60, and a grade-3 health
				// buff is 150 to 300.
				if (buffs[i] == eBuffType.Attack_Point) Assert.InRange(p, 10 * grade, 20 * grade);
				else if (buffs[i] == eBuffType.Health_Point) Assert.InRange(p, 50 * grade, 100 * grade);
				else if (buffs[i] == eBuffType.ColleagueLvAdd) Assert.True(neck && grade >= 5 && p == 1);
				else Assert.True(p > 0);
			}
			// Two or more attack buffs, flat or percent, fix the item id: 35 for a pendant, 22 for
			// a ring.
			if (buffs.Count(b => b == eBuffType.Attack_Point || b == eBuffType.Attack_Percent) >= 2) Assert.Equal(neck ? 35 : 22, item.itemID);
			Bag.ResetItem(0);
		}
	}

	// Sorting packs the bag and moves the pendant and ring marks with their items; all of it comes back on the next launch.
	[Fact]
	public void SortKeepsTheEquippedItemsAndTheBagIsSaved()
	{
		Enter(0, 0);
		var made = new AccessoryManager.iAccessory();
		// Grades alternate 1, 2, 1, 2, 1, 2; slots 0 to 2 hold pendants and slots 3 to 5 hold
		// rings.
		for (int i = 0; i < 6; i++) Bag.CreateItem(i % 2 + 1, i < 3, ref made);
		Bag.ResetItem(0);
		Bag.ResetItem(3);
		// After slots 0 and 3 are emptied, items remain in 1, 2, 4 and 5; the marks 3 and 6 point
		// at slots 2 and 5.
		Define._pendant.Int = 3;
		Define._ring.Int = 6;
		var pendant = Bag.GetItem(2);
		var ring = Bag.GetItem(5);
		Click("m_btnAccessory");
		// Packing moves slots 1, 2, 4 and 5 to 0 to 3. The pendant goes from 2 to 1 and the ring
		// from 5 to 3, so the marks become 2 and 4.
		Click("m_btnBagSort");
		Assert.Same(pendant, Bag.GetItem(1));
		Assert.Same(ring, Bag.GetItem(3));
		Assert.Equal(new[] { 2, 4 }, new[] { Define._pendant.Int, Define._ring.Int });
		Assert.True(Active("Cell03/m_obCheck"));

		string saved = Bag.toJsonString();
		// Relaunching from the same data folder must restore the bag's JSON and both marks
		// unchanged.
		GameHost.Start(Engine.DataDir);
		GameHost.Wait(1);
		Assert.Equal(saved, Bag.toJsonString());
		Assert.Equal(new[] { 2, 4 }, new[] { Define._pendant.Int, Define._ring.Int });
	}
}
