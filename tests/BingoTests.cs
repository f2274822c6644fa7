// Bingo Time (its bet screen, game, summary, shop and guides), and the rules they rest on: the 13
// shapes, the wrong-daub penalty, the diamond charge and its refusal, the summary's gem count.
using System.Collections.Generic;
using BingoTime;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// Each fact drives the game through Harness: it starts the game with seeded PlayerPrefs, clicks
/// scene paths, moves time on with Wait, and then checks UI texts and the static player data.
/// </summary>
public class BingoTests
{
	// The bet screen of lobby level 4, the tutorial skipped; diamonds and coins as given.
	static void OpenBet(float diamonds = 10, int coins = 2000, string tools = null)
	{
		// The seed action writes the saved values the game reads at start; the tools JSON is
		// written only when given, so otherwise the saved tool stock is left as it is.
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCurrentLevel", 2);
			// Guide 1 saved as done (state 1) keeps the tutorial from running, unlike the
			// first-play fact, which leaves it unset.
			PlayerPrefs.SetInt("TouristGuideState1", 1);
			PlayerPrefs.SetFloat("PlayerDiamonCount", diamonds);
			PlayerPrefs.SetInt("PlayerCoinCount", coins);
			if (tools != null) PlayerPrefs.SetString("PlayerGameToolsData", tools);
		});
		// Lobby level 4 opens Bingo Time's bet screen; the two seconds let it finish opening
		// before any click.
		Harness.Click("Page(Clone)/4");
		Harness.Wait(2);
	}

	// Plays: the rules box on the first round, its Ok, then 3-2-1 until the round runs.
	static void StartRound(float diamonds = 10, string tools = null)
	{
		OpenBet(diamonds, 2000, tools);
		Harness.Click("PlayBinoNow");
		Harness.Wait(3);
		// The Speed Bingo rules box must be up and answered before the countdown; five seconds
		// later the state must be PlayIng, so callers can daub at once.
		Assert.Equal("Speed Bingo", Text("MessageBoxBingoTip/Content/Tile"));
		Harness.Click("MessageBoxBingoTip/Content/Ok");
		Harness.Wait(5);
		Assert.Equal(BingoTime.GameState.PlayIng, PlayerDataMannager.gameState);
	}

	static string Text(string path) => Harness.Find(path).GetComponent<Text>().text;

	/// <summary>
	/// Reads the round clock as minutes:seconds, so "1:05" gives 65.
	/// </summary>
	static int Seconds() { string[] t = Text("ToolUI/GameTime/Time").Split(':'); return int.Parse(t[0]) * 60 + int.Parse(t[1]); }

	// A plain cell of the card (no item on it) still to daub, other than skip.
	static BingoGirdNode Plain(BingoTimeGamePanelCtrl panel, BingoGirdNode skip = null) =>
		panel.gird.allNewGirdNodes.Find(n => n.itemType == ItemType.None && n.itemState == ItemState.None && n != skip);

	// Calls the cell's number and taps it, as the player daubs the ball just called.
	static void Daub(int card, BingoGirdNode node)
	{
		// Setting currentNumber first makes the tap count as a daub of the ball just called; the
		// node's index in allNewGirdNodes gives the path, and Tap must report a hit.
		BingoGameUiCtrl.instance.currentNumber = node.number;
		Assert.True(EngineLoop.Tap(Cell(card, BingoGameUiCtrl.instance.m_Panels[card].gird.allNewGirdNodes.IndexOf(node))));
	}

	// The path of cell k of card c: the k-th of same-named siblings is "name#k" from the second on.
	public static string Cell(int card, int k)
	{
		// For example, Cell(1, 6) gives "Panel(Clone)#2/Grid/GirdItem(Clone)#7", while Cell(0, 0)
		// has no suffix at all.
		return "Panel(Clone)" + (card == 0 ? "" : "#" + (card + 1)) + "/Grid/GirdItem(Clone)" + (k == 0 ? "" : "#" + (k + 1));
	}

	static void Mark(BingoTimeGamePanelCtrl panel, IEnumerable<int[]> cells)
	{
		// Marks cells directly by (h, v), with no call or tap, then lets the card recount with
		// CheckBingoAndDothing, which sets bingoCount.
		foreach (int[] c in cells) panel.gird.GetNode(c[0], c[1]).itemState = ItemState.Selected;
		panel.CheckBingoAndDothing();
	}

	/// <summary>
	/// Row(v) holds the five cells with v fixed and h running 0-4, and Column(h) fixes h instead,
	/// both in GetNode's (h, v) order.
	/// </summary>
	static List<int[]> Row(int v) { var r = new List<int[]>(); for (int h = 0; h < 5; h++) r.Add(new[] { h, v }); return r; }
	static List<int[]> Column(int h) { var r = new List<int[]>(); for (int v = 0; v < 5; v++) r.Add(new[] { h, v }); return r; }

	[Fact]
	public void BetScreenChoosesCardsStepsBetAndPlayChargesDiamonds()
	{
		Harness.Run(() =>
		{
			OpenBet(100);
			// The bet starts at 5 per card; choosing list entry 3 makes the total 15, three cards
			// at 5.
			Assert.Equal("5", Text("YaZhuTip/UseCount/Count"));
			Harness.Click("YaZhuTip/UseCarList/ItemList/3");
			Assert.Equal("15", Text("YaZhuTip/UseCarList/TotalBet"));
			Harness.Click("YaZhuTip/UseCount/Add");
			Harness.Click("YaZhuTip/UseCount/Add");
			// Two Adds reach 10 and one Reduce goes straight back to 5.
			Assert.Equal("10", Text("YaZhuTip/UseCount/Count"));
			Assert.Equal("40", Text("BingModleList/4/Number"));
			Harness.Click("YaZhuTip/UseCount/Reduce");
			Assert.Equal("5", Text("YaZhuTip/UseCount/Count"));
			int jackpot = int.Parse(Text("DajiangObj/Text").Replace(",", ""));
			Harness.Wait(2.1f);
			// The jackpot display climbs on its own; its thousands commas are stripped before
			// parsing.
			Assert.True(int.Parse(Text("DajiangObj/Text").Replace(",", "")) > jackpot);
			Harness.Click("BuyButton/BuyPower");
			// BuyPower opens the shop over the bet screen, and it must be closed before Play.
			Assert.NotNull(Harness.Find("Canvas/BingoTimeShop"));
			Harness.Click("BingoTimeShop/Content/CloseButton");
			Harness.Wait(1);
			Harness.Click("PlayBinoNow");
			// Play charges the total bet at once: 100 diamonds less three cards at 5 leaves 85,
			// and the game then holds one panel per chosen card.
			Assert.Equal(85f, PlayerGlobalData.PlayerDiamonCount);
			Harness.Wait(2);
			Assert.Null(Harness.Find("Canvas/BingoTimeYaZhu"));
			Assert.Equal(3, BingoGameUiCtrl.instance.m_Panels.Count);
		});
	}

	[Fact]
	public void BetScreenRefusesPlayWithTooFewDiamondsAndEscapeGoesToLobby()
	{
		Harness.Run(() =>
		{
			// One diamond is below the total bet, so Play leaves both the count and the scene as
			// they were; Escape then goes back to the lobby.
			OpenBet(1);
			Harness.Click("PlayBinoNow");
			Harness.Wait(2);
			Assert.Equal(1f, PlayerGlobalData.PlayerDiamonCount);
			Assert.Null(Harness.Find("Canvas/GameMain"));
			Harness.Key(KeyCode.Escape);
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/BingoTimeYaZhu"));
			Assert.NotNull(Harness.Find("Canvas/Dating"));
		});
	}

	[Fact]
	public void RoundDaubMarksCalledNumberAndWrongDaubCostsThreeSeconds()
	{
		Harness.Run(() =>
		{
			// A fixed seed makes the dealt card and the cells picked below repeatable.
			Random.InitState(3);
			StartRound();
			// The round starts with 60 to 70 seconds on the clock.
			Assert.InRange(Seconds(), 60, 70);
			BingoTimeGamePanelCtrl panel = BingoGameUiCtrl.instance.m_Panels[0];
			Assert.Equal(25, panel.panelNumber.Count);
			// Entries 5-9 of the 25 lie in 16-30, the second column's range in standard bingo; the
			// free centre (2, 2) starts daubed.
			Assert.All(panel.panelNumber.GetRange(5, 5), n => Assert.InRange(n, 16, 30));
			Assert.Equal(ItemState.Selected, panel.gird.GetNode(2, 2).itemState);
			BingoGirdNode called = Plain(panel), other = Plain(panel, called);
			BingoGameUiCtrl.instance.currentNumber = called.number;
			int before = Seconds();
			// Tapping a cell other than the called one is a wrong daub: it takes 3 seconds off the
			// clock (up to 4 with the tenth of a second waited) and leaves the cell unmarked.
			EngineLoop.Tap(Cell(0, panel.gird.allNewGirdNodes.IndexOf(other)));
			Harness.Wait(0.1f);
			Assert.InRange(before - Seconds(), 3, 4);
			Assert.Equal(ItemState.None, other.itemState);
			int xp = PlayerGlobalData.getXpForNowBureau;
			// A right daub marks the cell, adds 1 xp for this round and removes the number from
			// panelDontUseNumbers.
			Daub(0, called);
			Assert.Equal(ItemState.Selected, called.itemState);
			Assert.Equal(xp + 1, PlayerGlobalData.getXpForNowBureau);
			Assert.DoesNotContain(called.number, panel.panelDontUseNumbers);
		});
	}

	[Fact]
	public void ThirteenShapesAreEachABingoAndAScatteredCardIsNone()
	{
		Harness.Run(() =>
		{
			StartRound();
			var shapes = new List<List<int[]>> {
				new List<int[]> { new[] { 0, 0 }, new[] { 0, 4 }, new[] { 4, 0 }, new[] { 4, 4 } },
				new List<int[]> { new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 2 }, new[] { 3, 3 }, new[] { 4, 4 } },
				new List<int[]> { new[] { 0, 4 }, new[] { 1, 3 }, new[] { 2, 2 }, new[] { 3, 1 }, new[] { 4, 0 } } };
			// With the four corners and both diagonals this makes 13 shapes; the scattered card
			// leaves out every h == v cell and the corners (0, 4) and (4, 0).
			for (int i = 0; i < 5; i++) { shapes.Add(Row(i)); shapes.Add(Column(i)); }
			var scattered = new List<int[]>();
			for (int h = 0; h < 5; h++)
				for (int v = 0; v < 5; v++)
					if (h != v && !(h == 0 && v == 4) && !(h == 4 && v == 0)) scattered.Add(new[] { h, v });
			shapes.Add(scattered);
			// New cards are cloned from the first Panel under CardCotant into the same parent, one
			// per shape; the half-second wait lets them set up before marking.
			Transform template = Harness.Find("GameMain/GameContent/CardView/CardCotant").transform.Find("Panel");
			var cards = new List<BingoTimeGamePanelCtrl>();
			foreach (List<int[]> shape in shapes)
			{
				GameObject card = Object.Instantiate(template.gameObject);
				card.transform.SetParent(template.parent, false);
				card.SetActive(true);
				cards.Add(card.GetComponent<BingoTimeGamePanelCtrl>());
			}
			Harness.Wait(0.5f);
			for (int i = 0; i < shapes.Count; i++)
			{
				Mark(cards[i], shapes[i]);
				// Each of the first 13 cards holds one shape and must count exactly one bingo; the
				// scattered card at index 13 must count none.
				Assert.Equal(i < 13 ? 1 : 0, cards[i].bingoCount);
			}
		});
	}

	[Fact]
	public void PowerupChargedByThreeDaubsFiresAndStockFalls()
	{
		Harness.Run(() =>
		{
			Random.InitState(1);
			// The tools JSON seeds one AutoSelect1; three right daubs charge it, it fires, and the
			// stock drops to 0.
			StartRound(10, "{\"AutoSelect1\":1}");
			BingoTimeGamePanelCtrl panel = BingoGameUiCtrl.instance.m_Panels[0];
			for (int i = 0; i < 3; i++)
			{
				Daub(0, Plain(panel));
				Harness.Wait(0.3f);
			}
			Assert.Equal(0, PlayerDataMannager.GetToolsCount(ItemType.AutoSelect1));
			// Selected cells are summed over the first two cards, since the powerup's extra mark
			// need not land on card 0; within 3 seconds exactly one more appears.
			int marked = panel.gird.allNewGirdNodes.FindAll(n => n.itemState == ItemState.Selected).Count
				+ BingoGameUiCtrl.instance.m_Panels[1].gird.allNewGirdNodes.FindAll(n => n.itemState == ItemState.Selected).Count;
			Harness.Wait(3);
			Assert.Equal(marked + 1, panel.gird.allNewGirdNodes.FindAll(n => n.itemState == ItemState.Selected).Count
				+ BingoGameUiCtrl.instance.m_Panels[1].gird.allNewGirdNodes.FindAll(n => n.itemState == ItemState.Selected).Count);
			// A fourth daub with no stock left brings up the NoPower tip.
			Daub(0, Plain(panel));
			Harness.Wait(0.3f);
			Assert.NotNull(Harness.Find("Power/PowerTip/NoPower"));
		});
	}

	[Fact]
	public void TimeUpOffersRocketAndMoreTimeThenSummaryAndLobby()
	{
		Harness.Run(() =>
		{
			StartRound();
			// Seventy seconds outlast the 60-70 second round, so the game-over tip shows, then the
			// rocket offer, which is declined.
			Harness.Wait(70);
			Assert.NotNull(Harness.Find("ReadingUI/GameOverTip"));
			Harness.Wait(3.5f);
			Harness.Click("HuoJianEffect/HuoJian");
			Harness.Click("BuyHuoJian/content/Buy");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("ReadingUI/BuyHuoJian"));
			Harness.Click("BuyHuoJian/content/NoBuy");
			// Buy10Btn takes 1000 of the 2000 coins and resumes play with 8 to 10 seconds; 15 more
			// seconds run it out to the summary.
			Harness.Click("BuyTime/content/Buy10Btn");
			Assert.Equal(1000, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(2);
			Assert.Equal(BingoTime.GameState.PlayIng, PlayerDataMannager.gameState);
			Assert.InRange(Seconds(), 8, 10);
			Harness.Wait(15);
			Assert.NotNull(Harness.Find("Canvas/BingoTimeSumary"));
			Harness.Wait(10);
			Harness.Click("Content/LobbyButton");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/Dating"));
			Assert.Null(Harness.Find("Canvas/BingoTimeSumary"));
		});
	}

	[Fact]
	public void SummaryPaysBetTimesBingosCappedAtFourAsGemsAndContinues()
	{
		Harness.Run(() =>
		{
			StartRound(40);
			// With 40 diamonds the bet is 2 per card.
			Assert.Equal(2, PlayerDataMannager.PerBitCardCount);
			BingoTimeGamePanelCtrl first = BingoGameUiCtrl.instance.m_Panels[0], second = BingoGameUiCtrl.instance.m_Panels[1];
			// Rows 0, 1, 3 and 4 plus the free centre also complete column 2, both diagonals and
			// the corners: 4 + 1 + 2 + 1 = 8 bingos; card 1's row 0 and column 0 give 2.
			foreach (int v in new[] { 0, 1, 3, 4 }) Mark(first, Row(v));
			Mark(second, Row(0));
			Mark(second, Column(0));
			Assert.Equal(8, first.bingoCount);
			Assert.Equal(2, second.bingoCount);
			Harness.Wait(75);
			// Closing BuyTime turns down extra time, so the round ends.
			Harness.Click("BuyTime/content/CloseBtn");
			Harness.Wait(2);
			// Each card counts at most 4, so 4 + 2 = 6, and the gems are 6 × bet 2 = 12; after
			// Play took 4, the balance ends at 36 + 12.
			Assert.Equal(6, PlayerDataMannager.getAllBingoCount);
			Assert.Equal(12, PlayerGlobalData.getZhuanShiForNowBureau);
			Harness.Wait(15);
			Assert.Equal("6", Text("BingoTimeSumary/Content/BingoCount/Text"));
			Assert.Equal(36f + 12f, PlayerGlobalData.PlayerDiamonCount);
			Harness.Click("Content/ContinueButton");
			Harness.Wait(2);
			Assert.NotNull(Harness.Find("Canvas/BingoTimeYaZhu"));
			Assert.Null(Harness.Find("Canvas/BingoTimeSumary"));
		});
	}

	[Fact]
	public void ShopCoinPackAddsPowerupsAndPaidPackStaysUnpaid()
	{
		Harness.Run(() =>
		{
			OpenBet(10, 20000);
			Harness.Click("BuyButton/BuyPower");
			Harness.Wait(1);
			// Pack 1 costs 5000 coins (20000 to 15000) and raises the Coin stock to 3; pack 3's
			// Buy2 leaves the coins unchanged.
			Assert.Equal("2", Text("GoodsList/1/Xp"));
			Harness.Click("GoodsList/1/BuyButton/Buy1");
			Assert.Equal(15000, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal("3", Text("GoodsList/1/Box"));
			Assert.Equal(3, PlayerDataMannager.GetToolsCount(ItemType.Coin));
			Harness.Click("GoodsList/3/BuyButton/Buy2");
			Harness.Wait(1);
			Assert.Equal(2, PlayerDataMannager.GetToolsCount(ItemType.Bingo));
			Assert.Equal(15000, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void FirstPlayRunsBetAndGameGuidesToTheSummary()
	{
		Harness.Run(() =>
		{
			Random.InitState(2);
			// Without guide 1 saved as done, level 4 runs the first-play guides: 22 on the bet
			// screen, the rules box, guide 21's five steps, then 25.
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 2));
			Harness.Click("Page(Clone)/4");
			Harness.Wait(4);
			Harness.Click("Canvas/22/Button");
			// The guided Play leaves 8 diamonds.
			Assert.Equal(8f, PlayerGlobalData.PlayerDiamonCount);
			Harness.Wait(3);
			Harness.Click("MessageBoxBingoTip/Content/Ok");
			Harness.Wait(6);
			foreach (string step in new[] { "Arrow", "Arrow", "GuideNext", "Arrow", "Arrow" })
			{
				Harness.Click("Canvas/21/" + step + "/Button");
				Harness.Wait(3);
			}
			Assert.NotNull(Harness.Find("Canvas/25"));
			Harness.Wait(10);
			Assert.NotNull(Harness.Find("Canvas/BingoTimeSumary"));
			// All three guides end saved as done (state 1).
			foreach (int guide in new[] { 21, 22, 25 })
				Assert.Equal(1, TouristGuideManager.GetTouristGuideState(guide));
		});
	}
}
