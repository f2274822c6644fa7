// The jackpot slot machine: spins, bets, auto spin, the way home, the
// red/black ladder bonus and the draw-card bonus, and the rules they rest on.
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class JackpotSlotTests
{
	// A saved player of level 20 (no level-up for 500 spins) with plenty of coins, the guide done,
	// opens the jackpot level from the lobby.
	static void EnterJackpot()
	{
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCurrentLevel", 20);
			PlayerPrefs.SetInt("PlayerCoinCount", 10000000);
			TouristGuideManager.SetTouristGuideState(32, 1);
		});
		// Page(Clone)/3 is the lobby button for the jackpot level.
		Harness.Click("Page(Clone)/3");
		Harness.Wait(1);
	}

	// Auto-spins the running machine until the screen at path opens.
	static GameObject SpinUntil(string path)
	{
		// Holding Spin for 1.1 s switches the machine to auto spin (the main jackpot test checks
		// this). The loop then waits at most 600 one-second steps for the screen.
		EngineLoop.Hold("BottomUI/Content/Spin", 1.1f);
		for (int i = 0; i < 600 && Harness.Find(path) == null; i++)
		{
			Harness.Wait(1);
		}
		Assert.NotNull(Harness.Find(path));
		return Harness.Find(path);
	}

	static string TextOf(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void JackpotSpinsWithGuideBetAutoSpinAndGoesHome()
	{
		Harness.Run(() =>
		{
			// Seed 5 is set before StartGame, on top of the fixed seed that Run sets.
			Random.InitState(5);
			// Only the level is seeded, so guide 32 is not marked done and its screen opens over
			// the machine.
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 2));
			Harness.Click("Page(Clone)/3");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/32"));
			Assert.NotNull(Harness.Find("GameMain/Machine/AllLines/line4/item2"));
			// The opening total bet is 90.
			Assert.Equal("90", TextOf("BottomUI/Content/TotalBet"));
			Harness.Wait(10);
			// The guide closes by itself and its end spins once, charging the total bet.
			Assert.Null(Harness.Find("Canvas/32"));
			Assert.Equal(1, TouristGuideManager.GetTouristGuideState(32));
			Assert.Equal(1, PriteSlotPlayerDataMannager.playerNowSpinTime);
			int win = PriteSlotPlayerDataMannager.playerNowBreauWinCount;
			// 2000 starting coins, minus the 90 bet, plus whatever the guide's spin won.
			Assert.Equal(2000 - 90 + win, PlayerGlobalData.PlayerCoinCount);
			// Win lines are drawn exactly when that spin won something.
			Assert.Equal(win > 0, Harness.Find("Machine/LineParent/LineParent").transform.childCount > 0);

			// AddBet raises the total bet from 90 to 150.
			Harness.Click("BottomUI/Content/AddBet");
			Assert.Equal("150", TextOf("BottomUI/Content/TotalBet"));
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Spin");
			// The bet is charged at the click, before the reels stop.
			Assert.Equal(coins - 150, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(8);

			// The hold swaps the Spin button for AutoSpin, and after 12 s more than three spins
			// have been counted.
			EngineLoop.Hold("BottomUI/Content/Spin", 1.1f);
			Assert.NotNull(Harness.Find("BottomUI/Content/AutoSpin"));
			Assert.Null(Harness.Find("BottomUI/Content/Spin"));
			Harness.Wait(12);
			Assert.True(PriteSlotPlayerDataMannager.playerNowSpinTime > 3);
			// Clicking AutoSpin stops auto play. Within 8 s Spin is back and the state is Idle.
			Harness.Click("BottomUI/Content/AutoSpin");
			Harness.Wait(8);
			Assert.NotNull(Harness.Find("BottomUI/Content/Spin"));
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);

			// With maps collected, Home asks first; No stays, Yes drops the maps and goes home.
			PriteSlotPlayerDataMannager.playerNowGetMapCount = 3;
			Harness.Click("GameMain/TopBar/Home");
			// The quit box shows the three collected maps out of ten.
			Assert.Contains("3/10", TextOf("MessageBoxSlotQuit/Content/Content"));
			Harness.Click("MessageBoxSlotQuit/Content/No");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/GameMain"));
			Harness.Click("GameMain/TopBar/Home");
			Harness.Click("MessageBoxSlotQuit/Content/Yes");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/GameMain"));
			Assert.NotNull(Harness.Find("Canvas/Dating"));
			Assert.Equal(0, PriteSlotPlayerDataMannager.playerNowGetMapCount);
		});
	}

	[Fact]
	public void ScattersOnALineGiveUnchargedFreeSpins()
	{
		Harness.Run(() =>
		{
			Random.InitState(2);
			EnterJackpot();
			// These machine fields are set before spinning. The loop then polls in 0.2 s steps, at
			// most 1500 of them (300 s), until the free-spin tip appears.
			PriteSlotPlayerDataMannager.rewardRate = 0f;
			PriteSlotPlayerDataMannager.lastPresentScatterSpinTime = -31;
			PriteSlotPlayerDataMannager.lastGetGoldBoxSpinTimes = 1000;
			EngineLoop.Hold("BottomUI/Content/Spin", 1.1f);
			for (int i = 0; i < 1500 && Harness.Find("ToolUI/FreeTip") == null; i++)
			{
				Harness.Wait(0.2f);
			}
			Assert.StartsWith("Free Spins x", TextOf("ToolUI/FreeTip/FreeTip/Text"));
			// After the tip's 3.5 s the machine is in the Free state and shows the FreeSpin
			// button.
			Harness.Wait(3.5f);
			Assert.Equal(SlotsMachineState.Free, PriteSlotPlayerDataMannager.slotsMachineState);
			Assert.NotNull(Harness.Find("BottomUI/Content/FreeSpin"));
			int coins = PlayerGlobalData.PlayerCoinCount;
			int spins = PriteSlotPlayerDataMannager.playerNowSpinTime;
			Harness.Wait(9);
			Assert.True(PriteSlotPlayerDataMannager.playerNowSpinTime > spins);
			// Free spins keep counting, and the coin balance does not drop, because they are not
			// charged.
			Assert.True(PlayerGlobalData.PlayerCoinCount >= coins);
		});
	}

	[Fact]
	public void BonusSymbolsOpenTheLadderAndTakeInPaysItsRung()
	{
		Harness.Run(() =>
		{
			Random.InitState(1);
			EnterJackpot();
			PriteSlotPlayerDataMannager.rewardRate = 0f;
			PriteSlotPlayerDataMannager.lastPresentBoundGameSpinTime = -100;
			// Auto spin runs until the ladder screen opens, and it is stopped right after so that
			// no further spin charges coins.
			SpinUntil("Canvas/JackPotBounsGameUI");
			Harness.Click("BottomUI/Content/AutoSpin");
			// The total bet is perBit × perBitTimes. The same product is used throughout these
			// tests.
			int totalBet = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
			Harness.Wait(1);
			// The ladder opens at rung 0 with a win of twice the total bet.
			Assert.Equal((totalBet * 2).ToString(), TextOf("JackPotBounsGameUI/Content/WinText"));
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("JackPotBounsGameUI/Content/TackIn");
			Harness.Wait(4);
			Assert.Null(Harness.Find("Canvas/JackPotBounsGameUI"));
			// TackIn pays exactly that ×2 win and returns the machine to Idle.
			Assert.Equal(coins + totalBet * 2, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
		});
	}

	// Opens the ladder as the machine does at three bonus symbols, guesses Red until a wrong guess
	// or the top rung, checking each rung's pay on the way.
	static int ClimbLadder(int seed)
	{
		EnterJackpot();
		Random.InitState(seed);
		// The screen is opened straight through UIManager, without spinning for the bonus symbols.
		SingleObject<UIManager>.instance.OpenUI(UIType.JackPotBounsGameUI);
		Harness.Wait(1);
		int totalBet = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
		int level = 0;
		while (true)
		{
			// Each Red guess waits 3.5 s for its result. The climb ends when LostUI shows or the
			// whole screen has closed after the top rung.
			Harness.Click("JackPotBounsGameUI/Content/Red");
			Harness.Wait(3.5f);
			if (Harness.Find("JackPotBounsGameUI/Content/LostUI") != null || Harness.Find("Canvas/JackPotBounsGameUI") == null)
			{
				return level;
			}
			level++;
			// A right guess at level n pays totalBet × (2 << n): level 1 pays ×4, level 2 pays ×8,
			// and level 5 pays ×64.
			Assert.Equal((totalBet * (2 << level)).ToString(), TextOf("JackPotBounsGameUI/Content/WinText"));
			// GetComponentsInChildren counts LevelList's own Transform too, so subtracting one
			// leaves the level + 1 rung entries that are shown.
			Assert.Equal(level + 1, Harness.Find("JackPotBounsGameUI/Content/Cloum/LevelList").GetComponentsInChildren<Transform>().Length - 1);
		}
	}

	[Fact]
	public void LadderLossZeroesTheWinAndTryAginCostsDiamonds()
	{
		Harness.Run(() =>
		{
			int level = ClimbLadder(1);
			// Seed 1 gives one right guess and then a wrong one.
			Assert.Equal(1, level);
			Assert.NotNull(Harness.Find("JackPotBounsGameUI/Content/LostUI"));
			// Total bet 3000 at rung ×4: 3000×4/200 = 60 diamonds, clamped to 10.
			Assert.Equal("10", TextOf("LostUI/Content/CostCount"));
			// 12 diamonds less the cost of 10 leaves 2 after TryAgin.
			PlayerGlobalData.PlayerDiamonCount = 12;
			Harness.Click("LostUI/Content/TryAgin");
			Harness.Wait(1);
			Assert.Equal(2, PlayerGlobalData.PlayerDiamonCount);
			Assert.Null(Harness.Find("JackPotBounsGameUI/Content/LostUI"));
			// A second loss with too few diamonds: TryAgin does nothing, BackGame pays nothing.
			while (Harness.Find("JackPotBounsGameUI/Content/LostUI") == null)
			{
				Harness.Click("JackPotBounsGameUI/Content/Red");
				Harness.Wait(3.5f);
			}
			// With 2 diamonds, fewer than the cost of 10, TryAgin leaves the balance unchanged.
			Harness.Click("LostUI/Content/TryAgin");
			Assert.Equal(2, PlayerGlobalData.PlayerDiamonCount);
			int coins = PlayerGlobalData.PlayerCoinCount;
			// BackGame closes the ladder without paying the lost win.
			Harness.Click("LostUI/Content/BackGame");
			Harness.Wait(2);
			Assert.Null(Harness.Find("Canvas/JackPotBounsGameUI"));
			Assert.Equal(coins, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void LadderTopRungPaysSixtyFourTimesAndCloses()
	{
		Harness.Run(() =>
		{
			// Seed 16 climbs all five rungs, and the screen then closes by itself.
			Assert.Equal(5, ClimbLadder(16));
			Harness.Wait(4);
			Assert.Null(Harness.Find("Canvas/JackPotBounsGameUI"));
			// The total bet of 3000 × 64 gives 192000 on top of the seeded 10,000,000 coins.
			Assert.Equal(10000000 + 3000 * 64, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void TenMapsOpenDrawCardAndTakeInAddsThePick()
	{
		Harness.Run(() =>
		{
			Random.InitState(3);
			EnterJackpot();
			PriteSlotPlayerDataMannager.rewardRate = 0f;
			PriteSlotPlayerDataMannager.lastGetGoldBoxSpinTimes = 1000;
			// Nine maps are already collected, so the next map found makes ten and opens the
			// draw-card screen.
			PriteSlotPlayerDataMannager.playerNowGetMapCount = 9;
			SpinUntil("Canvas/DrawCardUI");
			Harness.Click("BottomUI/Content/AutoSpin");
			// The map counter is back at 0 once the draw opens.
			Assert.Equal(0, PriteSlotPlayerDataMannager.playerNowGetMapCount);
			Harness.Wait(3);
			int totalBet = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
			// This is draw 1 of 5. The big-reward line shows 100 × the total bet.
			Assert.Equal("1/5", TextOf("DrawCardUI/Content/DrawTimes"));
			Assert.Equal((totalBet * 100).ToString(), TextOf("DrawCardUI/Content/GetBigRewardText"));
			Harness.Click("DrawCardUI/Content/CardList/2");
			Harness.Wait(1);
			int pick = int.Parse(TextOf("CardList/2/Gold/Count"));
			// In this case the first pick falls between 3× and 7× the total bet, 7× excluded.
			Assert.InRange(pick, totalBet * 3, totalBet * 7 - 1);
			// TryAgain goes to the billing stand-in, which answers unpaid: nothing is dealt again.
			Harness.Click("DrawCardUI/Content/TryAgain");
			Harness.Wait(2);
			// The unpaid TryAgain leaves the counter at 1/5 and the picked card face up.
			Assert.Equal("1/5", TextOf("DrawCardUI/Content/DrawTimes"));
			Assert.NotNull(Harness.Find("CardList/2/Gold"));
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("DrawCardUI/Content/TakeIn");
			Harness.Wait(4);
			Assert.Null(Harness.Find("Canvas/DrawCardUI"));
			// TakeIn adds exactly the picked amount, and the machine goes back to Idle.
			Assert.Equal(coins + pick, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
		});
	}

	[Fact]
	public void PaidDrawsPayRisingBandsAndTheFifthPaysHundredTimes()
	{
		Harness.Run(() =>
		{
			EnterJackpot();
			// With purchases answering paid, each TryAgain deals the next draw.
			AndroidActivity.Paid = true;
			SingleObject<UIManager>.instance.OpenUI(UIType.DrawCardUI);
			int totalBet = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
			// Draws 1-4 pay from the bands of their row of the draw table (3-7-11-31-60-100 times).
			int[] low = { 3, 7, 11, 11 }, high = { 31, 60, 100, 100 };
			int sum = 0;
			for (int draw = 0; draw < 5; draw++)
			{
				Harness.Wait(3);
				Assert.Equal((draw + 1) + "/5", TextOf("DrawCardUI/Content/DrawTimes"));
				Harness.Click("DrawCardUI/Content/CardList/" + (draw + 1));
				Harness.Wait(1);
				int pick = int.Parse(TextOf("CardList/" + (draw + 1) + "/Gold/Count"));
				if (draw < 4)
				{
					// Draw d pays at least low[d] × bet and below high[d] × bet. For example, the
					// second draw pays from 7× up to just under 60×.
					Assert.InRange(pick, totalBet * low[draw], totalBet * high[draw] - 1);
					Harness.Click("DrawCardUI/Content/TryAgain");
				}
				else
				{
					// The fifth draw always pays exactly 100× and offers no TryAgain.
					Assert.Equal(totalBet * 100, pick);
					Assert.Null(Harness.Find("DrawCardUI/Content/TryAgain"));
				}
				sum += pick;
			}
			// After the fifth draw the big-reward line shows the sum of all five picks, and TakeIn
			// adds that sum.
			Assert.Equal(sum.ToString(), TextOf("DrawCardUI/Content/GetBigRewardText"));
			Harness.Click("DrawCardUI/Content/TakeIn");
			Harness.Wait(4);
			Assert.Equal(10000000 + sum, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void DoubleGameDoublesAJackpotWinAndTheJackpotMachineGoesOn()
	{
		Harness.Run(() =>
		{
			EnterJackpot();
			// The test spins at most 20 times, 4 s apart, until a spin wins something.
			for (int i = 0; i < 20 && PriteSlotPlayerDataMannager.playerNowBreauWinCount == 0; i++)
			{
				Harness.Click("BottomUI/Content/Spin");
				Harness.Wait(4);
			}
			int win = PriteSlotPlayerDataMannager.playerNowBreauWinCount;
			Assert.True(win > 0);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Double");
			Harness.Wait(3);
			// A card higher than the dealer's doubles the win; TakeIn closes and the machine goes on.
			int dealer = int.Parse(TextOf("DoubleGameUI/Content/Number"));
			Harness.Click("DoubleGameUI/Content/PukerList/1/Puker");
			Harness.Wait(3);
			int card = int.Parse(TextOf("DoubleGameUI/Content/PukerList/1/Text"));
			// The WinHou panel shows only when the player's card beats the dealer's number.
			Assert.Equal(card > dealer, Harness.Find("DoubleGameUI/Content/WinHou") != null);
			Harness.Click(card > dealer ? "DoubleGameUI/Content/WinHou/TakeIn" : "DoubleGameUI/LostUI/Content/Cancel");
			Harness.Wait(3);
			Assert.Null(Harness.Find("Canvas/DoubleGameUI"));
			// Coins end at +win after a won double and −win after a lost one, measured from before
			// Double was clicked.
			Assert.Equal(coins + (card > dealer ? win : -win), PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
			coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Spin");
			// The next spin is charged the usual total bet, which shows the machine is running
			// normally again.
			Assert.Equal(coins - PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes, PlayerGlobalData.PlayerCoinCount);
		});
	}
}
