// The Pirate slot machine of lobby level 1 (with guide 31 and the way home), and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using PSPDM = PriteSlotPlayerDataMannager;

public class PirateSlotTests
{
	// Starts with coins and diamonds, guide 31 done, and opens level 1.
	static void OpenPirate(int coins, int diamonds = 10)
	{
		// Coins are stored as an int and diamonds as a float; marking guide 31 done skips the
		// first-play guide that the last test checks.
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCoinCount", coins);
			PlayerPrefs.SetFloat("PlayerDiamonCount", diamonds);
			PlayerPrefs.SetInt("TouristGuideState31", 1);
		});
		Harness.Click("Page(Clone)/1");
		Harness.Wait(1);
	}

	static string Text(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	// Fills the three visible rows: every reel shows its own filler (Icon5 + reel), then row 1 gets the given symbols.
	internal static void SetReels(params SlotItemType[] middleRow)
	{
		for (int reel = 0; reel < 5; reel++)
		{
			SlotLineCtrl line = Harness.Find("AllLines/line" + reel).GetComponent<SlotLineCtrl>();
			for (int row = 0; row < 3; row++)
			{
				// Row 1 is the middle row, and reels past the given symbols keep their filler:
				// SetReels(W, Icon1, Icon1, Icon2) leaves reel 4 as Icon5 + 4, and no two fillers
				// are the same type.
				SlotItemType type = row == 1 && reel < middleRow.Length ? middleRow[reel] : SlotItemType.Icon5 + reel;
				line.GetSlotItemByPos(row).ChangeType(type);
			}
		}
	}

	static object CallMachine(string method)
	{
		// Calls a private parameterless instance method of the running machine by reflection and
		// returns its result as object.
		return typeof(SlotsMachineCtrl).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SlotsMachineCtrl.instance, null);
	}

	[Fact]
	public void SpinChargesBetAndPaysTheWinningLines()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			Assert.NotNull(Harness.Find("Canvas/GameMain/SlotMachine/AllLines/line4"));
			Assert.Equal("100", Text("BottomUI/Content/PerBet"));
			// The spin cost is the per-line bet times the multiplier, which is 30 since TotalBet
			// reads 30 at a per-line bet of 1; at 100 that makes 3000.
			int bet = PSPDM.perBit * PSPDM.perBitTimes;
			int jackpot = PSPDM.playerJackPotCoinCount;
			// Frames run until the jackpot pool changes; the rise must fall between half and five
			// times the bet, 1500 to 15000 here.
			while (PSPDM.playerJackPotCoinCount == jackpot)
			{
				EngineLoop.Frame();
			}
			Assert.InRange(PSPDM.playerJackPotCoinCount - jackpot, bet / 2, bet * 5);
			Random.InitState(3);
			int win = 0;
			// Spinning stops at the first spin that pays, and at most eight are tried before win
			// must be above zero.
			for (int spin = 0; spin < 8 && win == 0; spin++)
			{
				int coins = PlayerGlobalData.PlayerCoinCount;
				int xp = PlayerGlobalData.PlayerXpNumber;
				Harness.Click("BottomUI/Content/Spin");
				// Each spin takes the full bet and adds one XP at once, with the reels already
				// scrolling.
				Assert.Equal(coins - bet, PlayerGlobalData.PlayerCoinCount);
				Assert.Equal(xp + 1, PlayerGlobalData.PlayerXpNumber);
				Assert.Equal(GameState.Scrolling, PSPDM.gameState);
				Harness.Wait(4);
				foreach (RewardItem item in (List<RewardItem>)CallMachine("GetCanRewardLines"))
				{
					// The expected win sums, over the lines the machine reports, the pay for that
					// symbol and count times the per-line bet.
					win += PSPDM.GetIconDataByType(item.slotType, item.sameCount) * PSPDM.perBit;
				}
				Assert.Equal(win, PSPDM.playerNowSingleWinCount);
				Assert.Equal(coins - bet + win, PlayerGlobalData.PlayerCoinCount);
				Harness.Wait(8);
			}
			Assert.True(win > 0);
			Assert.Equal(PlayerGlobalData.GetBigNumberString2(PlayerGlobalData.PlayerCoinCount), Text("GameMain/TopBar/Coin/Count"));
			Assert.Equal(PlayerGlobalData.GetMonoyString(win), Text("BottomUI/Content/PlayerWin"));
		});
	}

	[Fact]
	public void PayLinesRunFromTheLeftWithWildsButNotAllWildScatterOrBonus()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			SlotItemType W = SlotItemType.EveryThing;
			SetReels(W, SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon2);
			List<RewardItem> wins = (List<RewardItem>)CallMachine("GetCanRewardLines");
			Assert.Single(wins);
			Assert.Equal(0, wins[0].lineIndex);
			Assert.Equal(SlotItemType.Icon1, wins[0].slotType);
			Assert.Equal(3, wins[0].sameCount);
			SetReels(SlotItemType.Icon2, W, SlotItemType.Icon2, W, SlotItemType.Icon3);
			wins = (List<RewardItem>)CallMachine("GetCanRewardLines");
			// Wilds between Icon2s make a run of four, and four Icon2 pay 120 per unit of line
			// bet.
			Assert.Equal(4, Assert.Single(wins).sameCount);
			Assert.Equal(120, PSPDM.GetIconDataByType(SlotItemType.Icon2, 4));
			SetReels(SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon2);
			// Two of a kind does not pay: Icon1, Icon1, Icon2 gives no line.
			Assert.Empty((List<RewardItem>)CallMachine("GetCanRewardLines"));
			SetReels(W, W, W, W, W);
			Assert.DoesNotContain((List<RewardItem>)CallMachine("GetCanRewardLines"), w => w.lineIndex == 0);
			SetReels(SlotItemType.Scatter, SlotItemType.Scatter, SlotItemType.Scatter);
			Assert.Empty((List<RewardItem>)CallMachine("GetCanRewardLines"));
			SetReels(SlotItemType.BoundGame, SlotItemType.BoundGame, SlotItemType.BoundGame);
			Assert.Empty((List<RewardItem>)CallMachine("GetCanRewardLines"));
		});
	}

	[Fact]
	public void BetLadderStopsAtItsEndsAndMaxBetFollowsCoins()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			// With 100000 coins the per-line bet starts at 100, the same value MaxBet picks, and
			// AddBet is disabled.
			Assert.False(Harness.Find("BottomUI/Content/AddBet").GetComponent<Button>().interactable);
			for (int i = 0; i < 9; i++)
			{
				Harness.Click("BottomUI/Content/ReduceBet");
			}
			// Nine taps reach a per-line bet of 1, a total of 1 × 30 = 30, and ReduceBet is then
			// disabled.
			Assert.Equal(1, PSPDM.perBit);
			Assert.Equal("30", Text("BottomUI/Content/TotalBet"));
			Assert.False(Harness.Find("BottomUI/Content/ReduceBet").GetComponent<Button>().interactable);
			Harness.Click("BottomUI/Content/AddBet");
			Assert.Equal("2", Text("BottomUI/Content/PerBet"));
			Assert.Equal("60", Text("BottomUI/Content/TotalBet"));
			// One step up gives 2 per line and 60 in total, and the chosen rung is saved as 1.
			Assert.Equal(1, PlayerGlobalData.lastYaZhuLevel);
			Harness.Click("BottomUI/Content/AutoSpin");
			Harness.Click("AutoSpinSelect/Content/MaxBet");
			// MaxBet sets 100 per line with these coins, shown as 3,000 in total.
			Assert.Equal(100, PSPDM.perBit);
			Assert.Equal("3,000", Text("BottomUI/Content/TotalBet"));
		});
	}

	[Fact]
	public void TooFewCoinsDoesNotSpin()
	{
		Harness.Run(() =>
		{
			OpenPirate(20);
			Harness.Click("BottomUI/Content/Spin");
			// 20 coins is below the 3000 bet, so nothing is charged and the machine stays idle.
			Assert.Equal(20, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
		});
	}

	[Fact]
	public void AutoSpinCountsDownAndStops()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			Random.InitState(1);
			Harness.Click("BottomUI/Content/AutoSpin");
			Assert.Equal(new[] { "500", "200", "100", "50" }, new[] { 0, 1, 2, 3 }.Select(i => Harness.Find("AutoSpinSelect/Content/ButtonList").transform.GetChild(i).name));
			Harness.Click("AutoSpinSelect/Content/ButtonList/50");
			Assert.Equal("50", Text("BottomUI/Content/AutoSpinTimes/Times"));
			Harness.Wait(8);
			// After eight seconds some auto spins have run, and the counter label shows the
			// remaining count.
			Assert.True(PSPDM.autoSpinTime < 50);
			Assert.Equal(PSPDM.autoSpinTime.ToString(), Text("BottomUI/Content/AutoSpinTimes/Times"));
			Harness.Click("BottomUI/Content/AutoSpinTimes");
			// Tapping the counter ends auto play: control returns to the player and the counter is
			// removed.
			Assert.Equal(GameOpretionState.Player, PSPDM.gameOpretionSate);
			Assert.Null(Harness.Find("BottomUI/Content/AutoSpinTimes"));
		});
	}

	[Fact]
	public void ThreeScattersGiveFreeSpinsThatCostNothing()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			SetReels(SlotItemType.Scatter, SlotItemType.Scatter, SlotItemType.Scatter);
			int coins = PlayerGlobalData.PlayerCoinCount;
			CallMachine("CheckCanRewardAndDoThing");
			Assert.Equal("Free Spins x5", Text("ToolsUI/FreeTip/FreeTip/Text"));
			Harness.Wait(2.1f);
			Assert.Equal(SlotsMachineState.Free, PSPDM.slotsMachineState);
			Assert.Equal(GameState.Scrolling, PSPDM.gameState);
			Assert.NotNull(Harness.Find("BottomUI/Content/FreeSpin"));
			// Just over two seconds later the machine is in free mode and spinning, yet the coins
			// are unchanged and XP reads 1.
			Assert.Equal(coins, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(1, PlayerGlobalData.PlayerXpNumber);
		});
	}

	[Fact]
	public void BonusSymbolsOpenBoxGameWhichPaysItsWin()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			// Seed 7 fixes which boxes pay; each pass taps the first active, enabled box and waits
			// 2.2 s, until the box list is gone or the level-up panel appears.
			Random.InitState(7);
			SetReels(SlotItemType.BoundGame, SlotItemType.BoundGame, SlotItemType.BoundGame);
			CallMachine("CheckCanRewardAndDoThing");
			Harness.Wait(2.5f);
			Transform boxes = Harness.Find("BounsGame/Content/BoxList").transform;
			Assert.Equal(15, boxes.childCount);
			int coins = PlayerGlobalData.PlayerCoinCount;
			while (Harness.Find("BounsGame/Content/BoxList") != null && Harness.Find("BingoTimePayerUpLevel") == null)
			{
				for (int i = 0; i < boxes.childCount; i++)
				{
					Button box = boxes.GetChild(i).GetComponent<Button>();
					if (box.gameObject.activeSelf && box.interactable)
					{
						box.onClick.Invoke();
						break;
					}
				}
				Harness.Wait(2.2f);
			}
			int win = int.Parse(Text("BounsGame/Content/WinCount/Text"));
			Assert.True(win > 0);
			Assert.Equal(PlayerGlobalData.GetBigNumberString2(PlayerGlobalData.PlayerCoinCount), Text("GameMain/TopBar/Coin/Count"));
			Harness.Wait(6);
			Assert.Null(Harness.Find("BounsGame"));
			// Coins are read after the box game opens, and the win is added once it closes six
			// seconds later, leaving the machine idle.
			Assert.Equal(coins + win, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
		});
	}

	[Fact]
	public void BoxGameOddsAndPaysPerFloor()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			SingleObject<UIManager>.instance.OpenUI(UIType.BounsGame);
			Harness.Wait(1);
			BoundsGameUICtrl game = Harness.Find("BounsGame").GetComponent<BoundsGameUICtrl>();
			FieldInfo floor = typeof(BoundsGameUICtrl).GetField("m_NowFloor", BindingFlags.NonPublic | BindingFlags.Instance);
			MethodInfo pick = typeof(BoundsGameUICtrl).GetMethod("GetCoinCount", BindingFlags.NonPublic | BindingFlags.Instance);
			float[] odds = { 1f, 0.75f, 2f / 3f, 0.5f, 0.1f };
			float[] pays = { 0.1f, 2, 0.2f, 2, 0.3f, 2, 2, 5, 3, 8 };
			int bet = PSPDM.perBit * PSPDM.perBitTimes;
			Random.InitState(11);
			for (int f = 0; f < 5; f++)
			{
				// The private floor field is set by reflection so that GetCoinCount draws as it
				// would on that floor.
				floor.SetValue(game, f);
				int hits = 0;
				for (int n = 0; n < 4000; n++)
				{
					int coin = (int)pick.Invoke(game, null);
					if (coin > 0)
					{
						hits++;
						// A hit pays between pays[2f] and pays[2f+1] times the bet; at 3000, floor
						// 1 gives 600 to 6000 and floor 4 gives 9000 to 24000.
						Assert.InRange(coin, (int)(pays[f * 2] * bet), (int)(pays[f * 2 + 1] * bet));
					}
				}
				// Over 4000 draws the hit rate must be within 0.03 of the floor's odds, from every
				// draw on floor 0 down to 10% on floor 4.
				Assert.InRange(hits / 4000f, odds[f] - 0.03f, odds[f] + 0.03f);
			}
		});
	}

	[Fact]
	public void DoubleGameDoublesOrLosesTheRoundWin()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			SetReels(SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon1);
			int coins = PlayerGlobalData.PlayerCoinCount;
			CallMachine("CheckCanRewardAndDoThing");
			int win = PSPDM.playerNowBreauWinCount;
			// Three Icon1 pay 50 per unit of line bet, 50 × 100 = 5000, credited at once.
			Assert.Equal(50 * 100, win);
			Assert.Equal(coins + win, PlayerGlobalData.PlayerCoinCount);
			Harness.Click("BottomUI/Content/Double");
			Harness.Wait(2);
			Assert.Equal(GameState.SmallGame, PSPDM.gameState);
			Harness.Click("DoubleGameUI/Content/PukerList/1/Puker");
			string card = Text("PukerList/1/Text");
			// A second card tapped while the first turns over is not taken.
			Harness.Click("DoubleGameUI/Content/PukerList/2/Puker");
			Harness.Wait(1.5f);
			Assert.Equal(card, Text("PukerList/1/Text"));
			// The picked card wins only when it is strictly higher than the shown number, so a tie
			// counts as a loss.
			bool higher = int.Parse(card) > int.Parse(Text("DoubleGameUI/Content/Number"));
			Assert.Equal(higher, Harness.Find("DoubleGameUI/Content/WinHou") != null);
			Harness.Click(higher ? "WinHou/TakeIn" : "LostUI/Content/Cancel");
			Harness.Wait(2);
			Assert.Null(Harness.Find("DoubleGameUI"));
			// Taking in leaves double the round win on top of the pre-round coins, and losing
			// takes back the 5000 already credited.
			Assert.Equal(coins + (higher ? 2 * win : 0), PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void GoldBoxOpensForDiamondsAndPaysTwiceTheBet()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000, 50);
			SetReels(SlotItemType.Icon1, SlotItemType.GoldBox);
			// Free mode with five free spins is set by hand so the gold box turns up during a free
			// spin.
			PSPDM.slotsMachineState = SlotsMachineState.Free;
			PSPDM.slotFreeSpinTime = 5;
			int coins = PlayerGlobalData.PlayerCoinCount;
			CallMachine("CheckCanRewardAndDoThing");
			Harness.Wait(2);
			Assert.Equal("15", Text("OpenBigBox/Content/OpenBox/UseDiamonCount"));
			Harness.Click("OpenBigBox/Content/OpenBox");
			// Back while the box opens does not leave it a second time.
			Harness.Click("OpenBigBox/Content/BackToGame");
			// Opening costs 15 of the 50 diamonds, leaving 35.
			Assert.Equal(35f, PlayerGlobalData.PlayerDiamonCount);
			Harness.Wait(5);
			// The box pays twice the 3000 bet, 6000, and one free spin is used, 5 down to 4.
			Assert.Equal(coins + 6000, PlayerGlobalData.PlayerCoinCount);
			Assert.Null(Harness.Find("ToolsUI/OpenBigBox"));
			Assert.Equal(GameState.Idle, PSPDM.gameState);
			Assert.Equal(4, PSPDM.slotFreeSpinTime);
		});
	}

	[Fact]
	public void TenthMapOpensMapRewardWhichPaysTenBoxes()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			// With nine maps saved, the map on reel 1 is the tenth, which resets the count to 0
			// and opens the map reward.
			PSPDM.playerNowGetMapCount = 9;
			SetReels(SlotItemType.Icon1, SlotItemType.GoldMap);
			int coins = PlayerGlobalData.PlayerCoinCount;
			CallMachine("CheckCanRewardAndDoThing");
			Harness.Wait(3);
			Assert.Equal(0, PSPDM.playerNowGetMapCount);
			Harness.Wait(3);
			for (int i = 1; i <= 10; i++)
			{
				Harness.Click("MapRewardUI/Content/BoxList/" + i);
			}
			Harness.Wait(2);
			int win = PlayerGlobalData.PlayerCoinCount - coins;
			// The ten boxes together pay between 6000 and 29000, and the label shows that sum with
			// a plus sign.
			Assert.InRange(win, 10 * 6 * 100, 10 * 29 * 100);
			Assert.Equal("+" + PlayerGlobalData.GetMonoyString(win), Text("MapRewardUI/Content/OpenBox/AddText"));
			Harness.Wait(6);
			Assert.Null(Harness.Find("MapRewardUI"));
			Assert.Equal("0/10", Text("Map/Content/Collect/Colloect"));
		});
	}

	[Fact]
	public void GemLightsBonusPoolAndSeedsIt()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			SetReels(SlotItemType.Icon1, SlotItemType.BoundsDiamon);
			CallMachine("CheckCanRewardAndDoThing");
			// One gem sets the gem count to 1 and the pool to 300000; slot 1 then loses its Hue
			// child while slot 2 keeps it.
			Assert.Equal(1, PSPDM.playerGameDiamonCount);
			Assert.Equal(300000, PSPDM.PlayerGameCoinForDiamon);
			Harness.Wait(3);
			Assert.Null(Harness.Find("BounsPool/Content/DiamondList/1/Hue"));
			Assert.NotNull(Harness.Find("BounsPool/Content/DiamondList/2/Hue"));
			Assert.Equal(GameState.Idle, PSPDM.gameState);
		});
	}

	[Fact]
	public void PayTableShowsThreePages()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			Harness.Click("BottomUI/Content/PlayTable");
			Harness.Wait(0.5f);
			// The pay table opens on page 1, whose first icon uses the icon9 sprite; two taps of
			// Can reach page 3, where Can is gone.
			Assert.NotNull(Harness.Find("PrivateSlotPayTableUI/Content/RulerList/1"));
			Assert.Equal("icon9", Harness.Find("RulerList/1/Icon1").GetComponent<Image>().sprite.name);
			Harness.Click("RightButton/Can");
			Harness.Click("RightButton/Can");
			Assert.NotNull(Harness.Find("PrivateSlotPayTableUI/Content/RulerList/3"));
			Assert.Null(Harness.Find("RightButton/Can"));
			Harness.Click("PrivateSlotPayTableUI/Content/BackGame");
			Harness.Wait(0.5f);
			Assert.Null(Harness.Find("PrivateSlotPayTableUI"));
		});
	}

	[Fact]
	public void BackToLobbyAsksFirstWhenMapsWouldBeLost()
	{
		Harness.Run(() =>
		{
			OpenPirate(100000);
			PSPDM.playerNowGetMapCount = 2;
			Harness.Key(KeyCode.Escape);
			Harness.Wait(0.5f);
			// With maps collected, leaving asks first and quotes the 2/10 progress; No keeps the
			// game open.
			Assert.Contains("2/10", Text("MessageBoxSlotQuit/Content/Content"));
			Harness.Click("MessageBoxSlotQuit/Content/No");
			Harness.Wait(0.5f);
			Assert.NotNull(Harness.Find("Canvas/GameMain"));
			Harness.Click("TopBar/Home");
			Harness.Wait(0.5f);
			Harness.Click("MessageBoxSlotQuit/Content/Yes");
			Harness.Wait(1);
			// Yes goes home and resets the collected maps to 0.
			Assert.Null(Harness.Find("Canvas/GameMain"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
			Assert.Equal(0, PSPDM.playerNowGetMapCount);
			Harness.Click("Page(Clone)/1");
			Harness.Wait(1);
			Harness.Click("TopBar/Home");
			Harness.Wait(1);
			// With no maps to lose, Home goes back to the lobby without asking.
			Assert.Null(Harness.Find("MessageBoxSlotQuit"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
		});
	}

	[Fact]
	public void FirstPlayShowsGuideWhichEndsWithASpin()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Click("Page(Clone)/1");
			Harness.Wait(1);
			// Without guide 31 done, level 1 shows that guide; four seconds later it has closed,
			// been saved as done and started a spin costing 90 of the 2000 coins.
			Assert.NotNull(Harness.Find("Canvas/31"));
			Harness.Wait(4);
			Assert.Null(Harness.Find("Canvas/31"));
			Assert.Equal(1, TouristGuideManager.GetTouristGuideState(31));
			Assert.Equal(GameState.Scrolling, PSPDM.gameState);
			Assert.Equal(2000 - 90, PlayerGlobalData.PlayerCoinCount);
		});
	}
}
