// The classic slot machines (variants 1-8, their pay tables, the classic guide and the way
// back to the lobby), and the rules they rest on: rows matched against GameData/ClassSlotConfig,
// each variant's trigger and pay, the CS7 diamond-point bands.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using I = SlotItemType;

/// <summary>
/// Each fact reaches a classic machine from lobby level 2, then either lets it spin or sets symbols
/// with SetRows and calls the machine's own end-of-spin steps, checking coins and the static slot
/// data.
/// </summary>
public class ClassicSlotTests
{
	// Level 2 opens the base machine; for variant n the level's entry is edited in a copy of the
	// data, as a player edits the build's GameLevelData. The classic guide is seeded done.
	static void OpenVariant(int n, Action seed = null)
	{
		if (n > 1)
		{
			// Rewrites the level entry so level 2 loads variant n: for n = 3 it becomes
			// "Level/MainGameUI3", "gameindex": 3; variant 1 keeps the data unchanged.
			Harness.EditLevelData(data => data.Replace("Level/MainGameUI\", \"gameindex\": 1", "Level/MainGameUI" + n + "\", \"gameindex\": " + n));
		}
		// Seeding with n makes each variant's spins repeatable.
		UnityEngine.Random.InitState(n);
		// Guide 30 saved as done keeps the classic guide from starting a spin of its own; the
		// optional seed runs in the same action, for example to set a larger coin balance.
		Harness.StartGame(() => { PlayerPrefs.SetInt("TouristGuideState30", 1); if (seed != null) seed(); });
		Harness.Click("Page(Clone)/2");
		Harness.Wait(1);
	}

	static SlotItemCtrl Cell(int reel, int row)
	{
		// Reel k is the child "line" + k under Machine/AllLines, and row is the visible position
		// asked of that reel.
		return Harness.Find("Machine/AllLines/line" + reel).GetComponent<SlotLineCtrl>().GetSlotItemByPos(row);
	}

	// Puts the given symbols on the visible rows (row 0 first), as if the reels had stopped there.
	static void SetRows(params I[][] rows)
	{
		// Fills rows[row][reel] row by row across five reels, so passing fewer than three rows
		// leaves the lower ones as they were.
		for (int row = 0; row < rows.Length; row++)
		{
			for (int reel = 0; reel < 5; reel++)
			{
				Cell(reel, row).ChangeType(rows[row][reel]);
			}
		}
	}

	static I[] Row(params I[] types)
	{
		return types;
	}

	// Calls a machine method the machine itself calls at that point of a spin.
	static object Machine(string method, params object[] args)
	{
		ClassSlotMachineCtrl m = ClassSlotMachineCtrl.instance;
		// Looks the method up by name among public and non-public instance methods, so private
		// spin steps such as GetReward can be called and their results checked.
		return m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(m, args);
	}

	static string Text(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void BaseMachineShowsGuideSpinsPaysRowsAndGoesBackToLobby()
	{
		Harness.Run(() =>
		{
			// Without guide 30 seeded, the classic guide shows, closes itself within about 4
			// seconds, and its end starts the first spin.
			UnityEngine.Random.InitState(3);
			Harness.StartGame();
			Harness.Click("Page(Clone)/2");
			Harness.Wait(1);
			Assert.IsType<ClassSlotMachineCtrl>(ClassSlotMachineCtrl.instance);
			Assert.NotNull(Harness.Find("Canvas/30"));
			Assert.Equal("3", Text("BottomUI/Content/PerBet"));
			Harness.Wait(4);
			// The guide closes itself, is kept as done and its end starts the first spin.
			Assert.Null(Harness.Find("Canvas/30"));
			Assert.Equal(1, TouristGuideManager.GetTouristGuideState(30));
			// The total bet is 30 times the per-bet (5 gives 150 below), so the first spin at 3
			// costs 90.
			Assert.Equal(2000 - 90, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(4);
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
			int rows = 0;
			for (int row = 0; row < 3; row++)
			{
				var types = new System.Collections.Generic.List<I>();
				for (int reel = 0; reel < 5; reel++)
				{
					types.Add(Cell(reel, row).itemType);
				}
				// Each visible row is looked up in the config on its own and the rewards are
				// summed; the win is that sum times the per-bet 3, so one row at 30 wins 90.
				rows += ClassSlotConfigDataTools.ReadIconReward(ClassSlotConfigDataTools.GetRewardItemData(types));
			}
			Assert.True(rows > 0);
			Assert.Equal(rows * 3, PriteSlotPlayerDataMannager.playerNowBreauWinCount);
			Assert.Equal((rows * 3).ToString(), Text("BottomUI/Content/PlayerWin"));
			Assert.Equal(2000 - 90 + rows * 3, PlayerGlobalData.PlayerCoinCount);
			// Home leaves the machine and shows the lobby's level list.
			Harness.Click("MainGameUI/TopBar/Home");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/MainGameUI"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
		});
	}

	[Fact]
	public void BetStepsAndAutoSpinStartsByHoldOrButtonAndStops()
	{
		Harness.Run(() =>
		{
			OpenVariant(1);
			// AddBet steps 3 to 5, MaxBet jumps to 50, and ReduceBet from 50 drops to 20.
			Harness.Click("BottomUI/Content/AddBet");
			Assert.Equal("5", Text("BottomUI/Content/PerBet"));
			Assert.Equal("150", Text("BottomUI/Content/TotalBet"));
			Harness.Click("BottomUI/Content/MaxBet");
			Assert.Equal("50", Text("BottomUI/Content/PerBet"));
			Harness.Click("BottomUI/Content/ReduceBet");
			Assert.Equal("20", Text("BottomUI/Content/PerBet"));
			// Holding Spin for 1.2 seconds switches to auto play, which makes at least two spins
			// in 10 seconds until StopAutoSpin hands control back to the player.
			EngineLoop.Hold("BottomUI/Content/Spin", 1.2f);
			Assert.Equal(GameOpretionState.Auto, PriteSlotPlayerDataMannager.gameOpretionSate);
			Assert.NotNull(Harness.Find("BottomUI/Content/StopAutoSpin"));
			Harness.Wait(10);
			Assert.True(PriteSlotPlayerDataMannager.playerNowSpinTime >= 2);
			Harness.Click("BottomUI/Content/StopAutoSpin");
			Assert.Equal(GameOpretionState.Player, PriteSlotPlayerDataMannager.gameOpretionSate);
			Assert.NotNull(Harness.Find("BottomUI/Content/AutoSpin"));
			Harness.Wait(5);
			Harness.Click("BottomUI/Content/AutoSpin");
			// The AutoSpin button sets 100000 auto spins, and StopAutoSpin resets the count to 0.
			Assert.Equal(100000, PriteSlotPlayerDataMannager.autoSpinTime);
			Harness.Click("BottomUI/Content/StopAutoSpin");
			Assert.Equal(0, PriteSlotPlayerDataMannager.autoSpinTime);
		});
	}

	[Fact]
	public void RowsMatchConfigByCountAnyOrderSubstituteAndAnyCombination()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			// Setting the level to 2 makes the lookups use that level's classic config without
			// opening the machine.
			PlayerGlobalData.gameNowPlayLevel = 2;
			Func<I[], int> pay = (row) => ClassSlotConfigDataTools.ReadIconReward(ClassSlotConfigDataTools.GetRewardItemData(new System.Collections.Generic.List<I>(row)));
			// Five Icon1 pay 30, four in any positions pay 15, and three pay 8 whatever the other
			// two are.
			Assert.Equal(30, pay(Row(I.Icon1, I.Icon1, I.Icon1, I.Icon1, I.Icon1)));
			Assert.Equal(15, pay(Row(I.Icon1, I.Icon1, I.Icon3, I.Icon1, I.Icon1)));
			Assert.Equal(8, pay(Row(I.Icon5, I.Icon1, I.Icon6, I.Icon1, I.Icon1)));
			// Icon6 and Icon7 count as Icon8 (the table's "superiocn").
			Assert.Equal(1, pay(Row(I.Icon6, I.Icon7, I.Icon6, I.Icon2, I.Icon3)));
			// "Any combination": Icon1-5 in any order.
			Assert.Equal(2, pay(Row(I.Icon5, I.Icon3, I.Icon1, I.Icon4, I.Icon2)));
			// One icon outside 1-5 spoils the any-combination row, and two pairs pay nothing.
			Assert.Equal(0, pay(Row(I.Icon1, I.Icon2, I.Icon3, I.Icon4, I.Icon6)));
			Assert.Equal(0, pay(Row(I.Icon1, I.Icon1, I.Icon2, I.Icon2, I.Icon3)));
		});
	}

	[Fact]
	public void DoubleGameTakesTheRoundWinOnceThenDoubleStaysOff()
	{
		Harness.Run(() =>
		{
			OpenVariant(1);
			I[] plain = Row(I.Icon2, I.Icon3, I.Icon4, I.Icon5, I.Icon8);
			// Five Icon1 on the top row pay 30 times the per-bet 3, which is 90; the plain rows
			// add nothing.
			SetRows(Row(I.Icon1, I.Icon1, I.Icon1, I.Icon1, I.Icon1), plain, plain);
			Machine("CheckCanRewardAndDoThing");
			Harness.Wait(4);
			int win = PriteSlotPlayerDataMannager.playerNowBreauWinCount;
			Assert.Equal(30 * 3, win);
			Button button = Harness.Find("BottomUI/Content/Double").GetComponent<Button>();
			Assert.True(button.interactable);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Double");
			Harness.Wait(2);
			Harness.Click("DoubleGameUI/Content/PukerList/1/Puker");
			Harness.Wait(1.5f);
			// The player's card wins by beating the shown number: TakeIn then adds the round win,
			// and otherwise Cancel leaves the same amount taken off.
			bool higher = int.Parse(Text("DoubleGameUI/Content/PukerList/1/Text")) > int.Parse(Text("DoubleGameUI/Content/Number"));
			Harness.Click(higher ? "DoubleGameUI/Content/WinHou/TakeIn" : "DoubleGameUI/LostUI/Content/Cancel");
			Harness.Wait(2);
			Assert.Null(Harness.Find("DoubleGameUI"));
			Assert.Equal(coins + (higher ? win : -win), PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
			// After one double, the Double button stays off for that round.
			Assert.False(button.interactable);
		});
	}

	[Fact]
	public void Classic2Icon1OnTopRowLocksReelAndRespinsFreeUntilALoss()
	{
		Harness.Run(() =>
		{
			OpenVariant(2);
			Assert.IsType<ClassSlotMachine2>(ClassSlotMachineCtrl.instance);
			// Icon1 on reel 1's top cell switches on the free state without paying.
			SetRows(Row(I.Icon4, I.Icon1, I.Icon5, I.Icon6, I.Icon7), Row(I.Icon2, I.Icon3, I.Icon4, I.Icon5, I.Icon6), Row(I.Icon3, I.Icon4, I.Icon5, I.Icon6, I.Icon7));
			int coins = PlayerGlobalData.PlayerCoinCount;
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Assert.Equal(SlotsMachineState.Free, PriteSlotPlayerDataMannager.slotsMachineState);
			Harness.Wait(3);
			Assert.Equal(I.Icon1, Cell(1, 0).itemType);
			// Respins go on while the state stays Free, here for up to 20 seconds; the loop ends
			// with no single win, and the coins end no lower than they started.
			for (int i = 0; i < 20 && PriteSlotPlayerDataMannager.slotsMachineState == SlotsMachineState.Free; i++)
			{
				Harness.Wait(1);
			}
			Assert.Equal(SlotsMachineState.None, PriteSlotPlayerDataMannager.slotsMachineState);
			Assert.Equal(0, PriteSlotPlayerDataMannager.playerNowSingleWinCount);
			Assert.True(PlayerGlobalData.PlayerCoinCount >= coins);
		});
	}

	[Fact]
	public void Classic2Icon1OnEveryReelLocksThemAllAndTheLoopEnds()
	{
		Harness.Run(() =>
		{
			OpenVariant(2);
			I[] plain = Row(I.Icon2, I.Icon3, I.Icon4, I.Icon5, I.Icon8);
			// With Icon1 in every top cell, all five reels lock and nothing is left to respin, so
			// within 5 seconds the free state ends and the machine is idle.
			SetRows(Row(I.Icon1, I.Icon1, I.Icon1, I.Icon1, I.Icon1), plain, plain);
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Assert.Equal(SlotsMachineState.Free, PriteSlotPlayerDataMannager.slotsMachineState);
			Harness.Wait(5);
			Assert.Equal(SlotsMachineState.None, PriteSlotPlayerDataMannager.slotsMachineState);
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
		});
	}

	[Fact]
	public void Classic3WildLocksReelForThreeRoundsAndOnlyTopRowPays()
	{
		Harness.Run(() =>
		{
			OpenVariant(3);
			SetRows(Row(I.Icon1, I.Icon4, I.Icon4, I.Icon4, I.Icon6), Row(I.Icon1, I.Icon1, I.Icon1, I.Icon1, I.Icon1), Row(I.Icon2, I.Icon2, I.Icon2, I.Icon2, I.Icon2));
			// Only the top row pays: Icon1 with three Icon4 gives 3, and row 1's five Icon1 add
			// nothing.
			Assert.Equal(3, Machine("GetReward", new object[] { null }));
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			// The wild Icon1 holds reel 0, with rows 0 and 1 still Icon1, through each of the next
			// three spins.
			for (int round = 0; round < 3; round++)
			{
				Harness.Click("BottomUI/Content/Spin");
				Harness.Wait(5);
				Assert.Equal(I.Icon1, Cell(0, 0).itemType);
				Assert.Equal(I.Icon1, Cell(0, 1).itemType);
			}
		});
	}

	[Fact]
	public void Classic4Icon3OnSecondReelUpgradesTopRowBeforePaying()
	{
		Harness.Run(() =>
		{
			OpenVariant(4);
			SetRows(Row(I.Icon6, I.Icon3, I.Icon7, I.Icon4, I.Icon12), Row(I.Icon2, I.Icon3, I.Icon4, I.Icon5, I.Icon6), Row(I.Icon3, I.Icon4, I.Icon5, I.Icon6, I.Icon7));
			Machine("CheckCanRewardAndDoThing");
			Harness.Wait(1.6f);
			// After 1.6 seconds each top-row symbol has stepped up: 6 to 7, 3 to 1, 7 to 8, 4 to 6
			// and 12 to 13.
			Assert.Equal(new[] { I.Icon7, I.Icon1, I.Icon8, I.Icon6, I.Icon13 }, new[] { Cell(0, 0).itemType, Cell(1, 0).itemType, Cell(2, 0).itemType, Cell(3, 0).itemType, Cell(4, 0).itemType });
			Harness.Wait(1.5f);
			SetRows(Row(I.Icon3, I.Icon3, I.Icon3, I.Icon9, I.Icon12));
			int coins = PlayerGlobalData.PlayerCoinCount;
			Machine("CheckCanRewardAndDoThing");
			Harness.Wait(3);
			// Icon3 x3 steps up to Icon1 x3 (8), Icon9 -> Icon10, Icon12 -> Icon13.
			Assert.Equal(8 * 3, PlayerGlobalData.PlayerCoinCount - coins);
		});
	}

	[Fact]
	public void Classic5MiniReelValueReplacesTopRowPay()
	{
		Harness.Run(() =>
		{
			OpenVariant(5);
			// The mini reel's first cell holds the value that sets the top row's pay.
			SlotItemCtrl small = Harness.Find("Machine/SmallMachine/Line").GetComponent<SlotLineCtrl>().GetSlotItemByPos(0);
			SetRows(Row(I.Icon1, I.Icon1, I.Icon1, I.Icon1, I.Icon1), Row(I.Icon2, I.Icon2, I.Icon2, I.Icon2, I.Icon2), Row(I.Icon3, I.Icon4, I.Icon5, I.Icon6, I.Icon7));
			small.ChangeType(I.Icon10);
			// Five Icon1 on top would pay 30; with Icon10 on the mini reel the reward is 60, and
			// with Icon12 it is 150.
			Assert.Equal(60, Machine("GetReward", new object[] { null }));
			small.ChangeType(I.Icon12);
			Assert.Equal(150, Machine("GetReward", new object[] { null }));
			// With Icon12 left on the mini reel, these two top rows give 25 and 2.
			SetRows(Row(I.Icon2, I.Icon2, I.Icon2, I.Icon6, I.Icon7));
			Assert.Equal(25, Machine("GetReward", new object[] { null }));
			SetRows(Row(I.Icon3, I.Icon1, I.Icon2, I.Icon5, I.Icon4));
			Assert.Equal(2, Machine("GetReward", new object[] { null }));
		});
	}

	[Fact]
	public void Classic6SameIconOnFifthReelGivesOneFreeRespinAndLinesPayWithWild()
	{
		Harness.Run(() =>
		{
			OpenVariant(6);
			SetRows(Row(I.Icon4, I.Icon5, I.Icon6, I.Icon7, I.Icon8), Row(I.Icon1, I.Icon3, I.Icon3, I.Icon3, I.Icon5), Row(I.Icon8, I.Icon7, I.Icon6, I.Icon5, I.Icon4));
			// Line 0 (the middle row): wild Icon1 + Icon3 x3 = Icon3 four of a kind.
			Assert.Equal(30, Machine("GetReward", new object[] { null }));
			// Icon2 in all three cells of the fifth reel pays nothing at once and gives exactly
			// one free respin; afterwards that reel still shows Icon2 and the machine is idle.
			SetRows(Row(I.Icon4, I.Icon5, I.Icon6, I.Icon7, I.Icon2), Row(I.Icon5, I.Icon6, I.Icon7, I.Icon8, I.Icon2), Row(I.Icon6, I.Icon7, I.Icon8, I.Icon4, I.Icon2));
			int coins = PlayerGlobalData.PlayerCoinCount;
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Assert.Equal(coins, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(5);
			Assert.Equal(1, PriteSlotPlayerDataMannager.playerNowSpinTime);
			Assert.Equal(new[] { I.Icon2, I.Icon2, I.Icon2 }, new[] { Cell(4, 0).itemType, Cell(4, 1).itemType, Cell(4, 2).itemType });
			Assert.Equal(GameState.Idle, PriteSlotPlayerDataMannager.gameState);
		});
	}

	[Fact]
	public void Classic7JackpotsRiseAreKeptAndThreeIcon1GiveFreeRespin()
	{
		Harness.Run(() =>
		{
			OpenVariant(7);
			Harness.Wait(2);
			// Two seconds after opening, jackpot 1 has risen above 1000; the values are saved
			// under ClasssSlotMachine7Jackpot with the key japckpot, and jackpot 5, no longer
			// 100000, appears in that saved text.
			Assert.True(int.Parse(Text("Machine/JackPotList/1")) > 1000);
			string kept = PlayerPrefs.GetString("ClasssSlotMachine7Jackpot");
			Assert.Contains("\"japckpot\"", kept);
			Assert.NotEqual("100000", Text("Machine/JackPotList/5"));
			Assert.Contains(Text("Machine/JackPotList/5"), kept);
			// Icon1 on the diagonal (0, 0), (1, 1), (2, 2) gives one free respin with no pay, and
			// those three cells keep Icon1.
			SetRows(Row(I.Icon1, I.Icon4, I.Icon5, I.Icon6, I.Icon7), Row(I.Icon3, I.Icon1, I.Icon4, I.Icon5, I.Icon6), Row(I.Icon2, I.Icon3, I.Icon1, I.Icon4, I.Icon5));
			int coins = PlayerGlobalData.PlayerCoinCount;
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Assert.Equal(coins, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(5);
			Assert.Equal(1, PriteSlotPlayerDataMannager.playerNowSpinTime);
			Assert.Equal(new[] { I.Icon1, I.Icon1, I.Icon1 }, new[] { Cell(0, 0).itemType, Cell(1, 1).itemType, Cell(2, 2).itemType });
		});
	}

	[Fact]
	public void Classic7DiamondPointsDoubleTripleOrPayAJackpot()
	{
		Harness.Run(() =>
		{
			OpenVariant(7);
			I[] plain = Row(I.Icon2, I.Icon3, I.Icon4, I.Icon5, I.Icon6);
			// points -> row 0, and the coins added for a win of 100
			var cases = new (int points, I[] row, int jackpot, int added)[]
			{
				(2, Row(I.Icon12, I.Icon3, I.Icon4, I.Icon5, I.Icon6), -1, 0),
				(3, Row(I.Icon11, I.Icon3, I.Icon4, I.Icon5, I.Icon6), -1, 100),
				(4, Row(I.Icon11, I.Icon13, I.Icon4, I.Icon5, I.Icon6), -1, 200),
				(5, Row(I.Icon11, I.Icon12, I.Icon4, I.Icon5, I.Icon6), 0, 0),
				(9, Row(I.Icon11, I.Icon11, I.Icon11, I.Icon5, I.Icon6), 4, 0),
				(12, Row(I.Icon11, I.Icon11, I.Icon11, I.Icon11, I.Icon6), 4, 0),
			};
			// Each case sets the top row: 2 points add nothing, 3 double a win of 100 (adding
			// 100), 4 (Icon11 + Icon13) triple it (adding 200), 5 pay jackpot 0, and 9 or 12 pay
			// jackpot 4.
			foreach (var c in cases)
			{
				SetRows(c.row, plain, plain);
				PriteSlotPlayerDataMannager.playerNowSingleWinCount = 100;
				int coins = PlayerGlobalData.PlayerCoinCount;
				// Reads the saved jackpots, or the default list if none are saved, from between
				// the brackets: the default splits into five values, so index 4 is 100000.
				string[] jackpots = PlayerPrefs.GetString("ClasssSlotMachine7Jackpot", "{\"japckpot\":[1000,3000,5000,10000,100000]}").Split('[', ']')[1].Split(',');
				ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
				Harness.Wait(2.5f);
				// A jackpot of -1 means none is paid, and the case's fixed amount is expected
				// instead.
				int expected = c.jackpot < 0 ? c.added : int.Parse(jackpots[c.jackpot]);
				Assert.True(expected == PlayerGlobalData.PlayerCoinCount - coins, c.points + " points");
			}
		});
	}

	[Fact]
	public void Classic7PaysNoJackpotInFiftySpins()
	{
		Harness.Run(() =>
		{
			OpenVariant(7, () => PlayerPrefs.SetInt("PlayerCoinCount", 100000));
			int jackpots = 0;
			// Five or more diamond points (Icon11 = 3, Icon12 = 2, Icon13 = 1) on the reels pay a jackpot.
			ClassSlotMachineCtrl.instance.onSlotScrollFinish.AddListener(() =>
			{
				int points = 0;
				// Cell k of the 15 is reel k % 5, row k / 5, so k = 7 is reel 2, row 1.
				for (int cell = 0; cell < 15; cell++)
				{
					I type = Cell(cell % 5, cell / 5).itemType;
					points += type == I.Icon11 ? 3 : type == I.Icon12 ? 2 : type == I.Icon13 ? 1 : 0;
				}
				jackpots += points >= 5 ? 1 : 0;
			});
			Harness.Click("BottomUI/Content/AutoSpin");
			// Auto play runs until 50 spins have finished, each one counted by the listener.
			while (PriteSlotPlayerDataMannager.playerNowSpinTime < 50)
			{
				Harness.Wait(1);
			}
			Assert.Equal(0, jackpots);
		});
	}

	[Fact]
	public void Classic8TwoWheelIconsRespinThreeSpinTheWheelForExtraPay()
	{
		Harness.Run(() =>
		{
			OpenVariant(8);
			I[] plain = Row(I.Icon4, I.Icon5, I.Icon6, I.Icon7, I.Icon8);
			// Icon1 on reel 1 and Icon2 on reel 2 of the top row give one free respin with no pay,
			// and both stay in place.
			SetRows(Row(I.Icon3, I.Icon1, I.Icon2, I.Icon7, I.Icon8), plain, plain);
			int coins = PlayerGlobalData.PlayerCoinCount;
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Assert.Equal(coins, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(5);
			Assert.Equal(1, PriteSlotPlayerDataMannager.playerNowSpinTime);
			Assert.Equal(I.Icon1, Cell(1, 0).itemType);
			Assert.Equal(I.Icon2, Cell(2, 0).itemType);

			// A third such icon, Icon1 on reel 3, brings up the wheel, whose fire shows within 3
			// seconds; the wheel is gone 5 seconds later.
			SetRows(Row(I.Icon3, I.Icon1, I.Icon2, I.Icon1, I.Icon8), plain, plain);
			PriteSlotPlayerDataMannager.playerNowSingleWinCount = 100;
			coins = PlayerGlobalData.PlayerCoinCount;
			ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Harness.Wait(3);
			Assert.NotNull(Harness.Find("Machine/Wheel/BackGround/Fire"));
			Harness.Wait(5);
			Assert.Null(Harness.Find("Machine/Wheel"));
			float z = ClassSlotMachineCtrl.instance.transform.Find("Wheel/Wheel/WheelContent").localRotation.eulerAngles.z;
			// The wheel has 16 segments of 22.5 degrees, and the final angle picks the rate: z =
			// 30 falls in segment 1, so the rate is 50.
			int rate = new[] { 500, 50, 75, 200, 100, 50, 75, 100, 50, 200, 75, 200, 50, 75, 100, 50 }[Mathf.FloorToInt(z / 22.5f)];
			// On a win of 100, the coins rise by 100 × (rate − 1), so rate 50 adds 4900.
			Assert.Equal(100 * (rate - 1), PlayerGlobalData.PlayerCoinCount - coins);
		});
	}

	[Fact]
	public void PayTablesListTheConfigRowsOrShowTheRules()
	{
		Harness.Run(() =>
		{
			OpenVariant(1);
			Harness.Click("BottomUI/Content/PlayTable");
			Transform list = Harness.Find("ClassPayTableUI/Content/PayoutList/Viewport/Content/ItemList").transform;
			// Variant 1's table has 26 entries: entry 1 shows the five-Icon1 pay *30, and entry 25
			// shows the ANY COMBINATION rule.
			Assert.Equal(26, list.childCount);
			Assert.Equal("*30", list.GetChild(1).Find("Value").GetComponent<Text>().text);
			Assert.Equal("ANY COMBINATION", list.GetChild(25).Find("TipTextTop").GetComponent<Text>().text);
			Assert.True(list.GetChild(25).Find("TipTextTop").gameObject.activeSelf);
			Harness.Click("ClassPayTableUI/Content/CloseButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/ClassPayTableUI"));
		});
		Harness.Run(() =>
		{
			OpenVariant(7);
			Harness.Click("BottomUI/Content/PlayTable");
			Transform list = Harness.Find("ClassPayTableUI7/Content/PayoutList/Viewport/Content/ItemList").transform;
			// Variant 7 has its own table of 10 entries with a value per count: entry 1 pays *100
			// and shows 3 under its third value.
			Assert.Equal(10, list.childCount);
			Assert.Equal("*100", list.GetChild(1).Find("Values/1").GetComponent<Text>().text);
			Assert.Equal("3", list.GetChild(1).Find("Values/3/Count").GetComponent<Text>().text);
			Assert.Equal("*2", list.GetChild(9).Find("Values/3").GetComponent<Text>().text);
		});
		Harness.Run(() =>
		{
			OpenVariant(8);
			Harness.Click("BottomUI/Content/PlayTable");
			// Variant 8's table is only checked to open and close.
			Harness.Click("ClassPayTableUI8/Content/CloseButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/ClassPayTableUI8"));
		});
	}
}
