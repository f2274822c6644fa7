// The Pirate 2, 3 and 4 slot machines, each opened from lobby level 1 given its
// game type, and the rules they add: cascade and lamps, held wild centre reel, five lamps.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Random = UnityEngine.Random;
using PSPDM = PriteSlotPlayerDataMannager;

/// <summary>
/// Each test runs inside Harness.Run and opens one variant through OpenVariant. It then drives the
/// machine by clicks, waits, or reflection calls on the running SlotsMachineCtrl.instance, and
/// checks the shared static state in PSPDM and PlayerGlobalData. That state includes the game
/// state, lamp count and the win of the last spin.
/// </summary>
public class PirateVariantTests
{
	// Gives level 1 the variant's game type, view and index in a copy of Resources, and opens it.
	static void OpenVariant(int variant, string view, int coins = 100000)
	{
		// Replace only changes the level data if level 1's entry holds exactly this text, with
		// this spacing and key order; otherwise the data is unchanged and plain Pirate opens. For
		// example, OpenVariant(2, "GameMain2") gives gametype "Pirate2", prefab
		// "Prefabs/PrivateSlots/GameMain2" and gameindex 2.
		Harness.EditLevelData(data => data.Replace("\"gametype\": \"Pirate\", \"gamemainprefab\": \"Prefabs/PrivateSlots/GameMain\", \"gameindex\": 1",
			"\"gametype\": \"Pirate" + variant + "\", \"gamemainprefab\": \"Prefabs/PrivateSlots/" + view + "\", \"gameindex\": " + variant));
		// The default of 100000 coins covers many 3000-coin spins. Guide 31 gets state 1, the
		// value a finished guide reads back as in the other test files.
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCoinCount", coins);
			PlayerPrefs.SetInt("TouristGuideState31", 1);
		});
		// Opens lobby entry 1, the level whose data was just rewritten, and gives it a second to
		// build.
		Harness.Click("Page(Clone)/1");
		Harness.Wait(1);
	}

	/// <summary>
	/// Harness.Find gives null for a missing object, so a wrong path makes this throw instead of
	/// returning null.
	/// </summary>
	static string Text(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	/// <summary>
	/// The reel selects the object named "line0" to "line4"; the tests read rows 0 to 2 of it.
	/// </summary>
	static SlotItemCtrl Item(int reel, int row)
	{
		return Harness.Find("AllLines/line" + reel).GetComponent<SlotLineCtrl>().GetSlotItemByPos(row);
	}

	/// <summary>
	/// Invokes a parameterless method on the running machine and returns its result, or null for a
	/// void method.
	/// </summary>
	static object Call(string method)
	{
		Type type = SlotsMachineCtrl.instance.GetType();
		// With DeclaredOnly, each type is searched by itself and private methods of base classes
		// are seen. The loop climbs from the runtime type to the first class that declares the
		// method. If none does, the type becomes null and the next GetMethod throws.
		while (type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null)
		{
			type = type.BaseType;
		}
		// The lookup is repeated on the class the loop stopped at, and the method is invoked with
		// no arguments.
		return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(SlotsMachineCtrl.instance, null);
	}

	/// <summary>
	/// Children of BefoLine from index 1 on stand for the reels, reel i at child i + 1, as in Box.
	/// Child 0 is skipped, and each reel's "Lamp/Light" that is active counts as one lit lamp.
	/// </summary>
	static int LitLamps()
	{
		Transform lines = Harness.Find("SlotMachine/BefoLine").transform;
		int lit = 0;
		for (int i = 1; i < lines.childCount; i++)
		{
			lit += lines.GetChild(i).Find("Lamp/Light").gameObject.activeSelf ? 1 : 0;
		}
		return lit;
	}

	/// <summary>
	/// With seed 2, one paid spin costs 3000 coins. Within 12 seconds its cascades end idle with at
	/// least two lamps, the screen shows the same lamp count, and the balance gains exactly the
	/// spin's total win.
	/// </summary>
	[Fact]
	public void Pirate2SpinLightsALampForEachCascadeWin()
	{
		Harness.Run(() =>
		{
			OpenVariant(2, "GameMain2");
			Assert.IsType<Priate2SlotMachine>(SlotsMachineCtrl.instance);
			// The seed is set after the machine opens, so the draws made by this spin follow a
			// fixed sequence that the lamp and coin checks depend on.
			Random.InitState(2);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Spin");
			Assert.Equal(coins - 3000, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(12);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
			Assert.True(PSPDM.playerNowLightCount >= 2);
			Assert.Equal(PSPDM.playerNowLightCount, LitLamps());
			Assert.Equal(coins - 3000 + PSPDM.playerNowBreauWinCount, PlayerGlobalData.PlayerCoinCount);
		});
	}

	/// <summary>
	/// The spin's planned end symbols are read right after the click. After two seconds each of the
	/// five reels must show them in rows 0, 1 and 2.
	/// </summary>
	[Fact]
	public void Pirate2ReelsStopOnTheSymbolsItsRewardCodePlanned()
	{
		Harness.Run(() =>
		{
			OpenVariant(2, "GameMain2");
			Harness.Click("BottomUI/Content/Spin");
			// The reward calculator's m_AllLineData is read as a non-generic IDictionary, so its
			// key and value types need not be named here.
			var planned = (System.Collections.IDictionary)Field(Field(SlotsMachineCtrl.instance, "m_RwardClat"), "m_AllLineData");
			Harness.Wait(2);
			for (int reel = 0; reel < 5; reel++)
			{
				// The dictionary is keyed by each reel's SlotLineCtrl component, and
				// lineFinishShow holds the three symbols that reel should end on.
				SlotItemType[] show = ((LineScrollData)planned[Harness.Find("AllLines/line" + reel).GetComponent<SlotLineCtrl>()]).lineFinishShow;
				Assert.Equal(show, new[] { Item(reel, 0).itemType, Item(reel, 1).itemType, Item(reel, 2).itemType });
			}
		});
	}

	/// <summary>
	/// CheckCanRewardAndDoThing is called directly, without a spin, on reels set to Icon1. The
	/// first win of 5000 is paid at once and lights one lamp. After the drop, the seed-5 refill
	/// shows fixed symbols on reels 0 and 3. A second win then lights a second lamp, and the
	/// balance and PlayerWin text show the full win above 5000.
	/// </summary>
	[Fact]
	public void Pirate2WinningSymbolsDropOutAndTheRefilledReelsPayAgain()
	{
		Harness.Run(() =>
		{
			OpenVariant(2, "GameMain2");
			Random.InitState(5);
			PirateSlotTests.SetReels(SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon1);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Call("CheckCanRewardAndDoThing");
			Assert.Equal(coins + 5000, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(1, PSPDM.playerNowLightCount);
			Harness.Wait(2.2f);
			Assert.Equal(1, LitLamps());
			Assert.Equal(SlotItemType.Icon5, Item(0, 1).itemType);
			Assert.Equal(SlotItemType.Icon5, Item(0, 2).itemType);
			Assert.Equal(SlotItemType.Icon8, Item(3, 1).itemType);
			Harness.Wait(6);
			Assert.Equal(2, LitLamps());
			Assert.True(PSPDM.playerNowBreauWinCount > 5000);
			Assert.Equal(coins + PSPDM.playerNowBreauWinCount, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(PlayerGlobalData.GetMonoyString(PSPDM.playerNowBreauWinCount), Text("BottomUI/Content/PlayerWin"));
		});
	}

	/// <summary>
	/// Setting the lamp count to 3 and calling the end-of-spin handler opens the buy box, with 3
	/// lamps and a price of 2 gems. A Yes costs gems and not coins, starts a spin, and keeps all
	/// three lamps. After Toggle and No, the lamps drop to 0. A third reach of three lamps then
	/// opens no box, drops the lamps to 0, and leaves the gem count at 8.
	/// </summary>
	[Fact]
	public void Pirate2ThreeLampsOfferASpinForGemsThatKeepsThemUnlessMuted()
	{
		Harness.Run(() =>
		{
			OpenVariant(2, "GameMain2");
			Random.InitState(2);
			int coins = PlayerGlobalData.PlayerCoinCount;
			// The lamp count is static, so writing it directly stands for three earlier wins.
			PSPDM.playerNowLightCount = 3;
			SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Harness.Wait(0.5f);
			Assert.Equal("3", Text("AskBuySpinTimesUI/Content/LapmCount"));
			Assert.Equal("2", Text("AskBuySpinTimesUI/Content/UseGems"));
			Harness.Click("AskBuySpinTimesUI/Content/Yes");
			// Further taps while the box closes are not answered again.
			Harness.Click("AskBuySpinTimesUI/Content/Yes");
			Harness.Click("AskBuySpinTimesUI/Content/No");
			Harness.Wait(0.4f);
			Assert.Null(Harness.Find("AskBuySpinTimesUI"));
			Assert.Equal(8f, PlayerGlobalData.PlayerDiamonCount);
			Assert.Equal(GameState.Scrolling, PSPDM.gameState);
			Assert.Equal(coins, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal(3, PSPDM.playerNowLightCount);
			// Waits in one-second steps for the bought spin to reach idle before the next offer is
			// set up.
			while (PSPDM.gameState != GameState.Idle)
			{
				Harness.Wait(1);
			}
			PSPDM.playerNowLightCount = 3;
			SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Harness.Wait(0.5f);
			Harness.Click("AskBuySpinTimesUI/Content/Toggle");
			Harness.Click("AskBuySpinTimesUI/Content/No");
			Harness.Wait(0.4f);
			Assert.Equal(0, PSPDM.playerNowLightCount);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
			PSPDM.playerNowLightCount = 3;
			SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Harness.Wait(0.5f);
			Assert.Null(Harness.Find("AskBuySpinTimesUI"));
			Assert.Equal(0, PSPDM.playerNowLightCount);
			Assert.Equal(8f, PlayerGlobalData.PlayerDiamonCount);
		});
	}

	/// <summary>
	/// Four lamps show "10 Free Spins" at once and switch the machine to free, automatic play
	/// within 3.1 seconds. The listener adds up each finished spin's single win, so the final
	/// balance must be at least the starting coins plus those wins. After the free spins, the
	/// machine returns to normal state, and the next spin is charged 3000 again.
	/// </summary>
	[Fact]
	public void Pirate2MoreThanThreeLampsGiveFreeSpinsWhichEnd()
	{
		Harness.Run(() =>
		{
			OpenVariant(2, "GameMain2");
			Random.InitState(3);
			int coins = PlayerGlobalData.PlayerCoinCount;
			int won = 0;
			SlotsMachineCtrl.instance.onSlotScrollFinish.AddListener(() => won += PSPDM.playerNowSingleWinCount);
			PSPDM.playerNowLightCount = 4;
			SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
			Assert.Equal("10 Free Spins", Text("ToolsUI/FreeWin(Clone)/Content/FreeCount"));
			Harness.Wait(3.1f);
			Assert.Equal(SlotsMachineState.Free, PSPDM.slotsMachineState);
			Assert.Equal(GameOpretionState.Auto, PSPDM.gameOpretionSate);
			Assert.NotNull(Harness.Find("BottomUI/Content/FreeSpin"));
			// The loop keeps waiting while play is still automatic or the last spin has not
			// reached idle; either alone keeps it going.
			while (PSPDM.gameOpretionSate == GameOpretionState.Auto || PSPDM.gameState != GameState.Idle)
			{
				// Three lamps ask the player whether to buy a spin.
				if (Harness.Find("AskBuySpinTimesUI/Content/No") != null)
				{
					Harness.Click("AskBuySpinTimesUI/Content/No");
				}
				Harness.Wait(1);
			}
			Assert.True(PlayerGlobalData.PlayerCoinCount >= coins + won);
			Assert.Equal(SlotsMachineState.None, PSPDM.slotsMachineState);
			Assert.Null(Harness.Find("BottomUI/Content/FreeSpin"));
			coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Spin");
			Assert.Equal(coins - 3000, PlayerGlobalData.PlayerCoinCount);
		});
	}

	/// <summary>
	/// Reads whether the named highlight under reel's child (reel + 1 of BefoLine) is active, for
	/// example "ColorBox" or "YellowBox".
	/// </summary>
	static bool Box(int reel, string box)
	{
		return Harness.Find("SlotMachine/BefoLine").transform.GetChild(reel + 1).Find(box).gameObject.activeSelf;
	}

	/// <summary>
	/// The spin counter at 10 and seed 8 together lead this spin to respin the fifth reel. ColorBox
	/// on reel 4 is on at 3 seconds and off 2.5 seconds later. The spin then ends idle with coins
	/// equal to start minus 3000 plus the spin's win.
	/// </summary>
	[Fact]
	public void Pirate3SpinSometimesRespinsTheFifthReel()
	{
		Harness.Run(() =>
		{
			OpenVariant(3, "GameMain3");
			Assert.IsType<Priate3SlotMachine>(SlotsMachineCtrl.instance);
			PirateSlotTests.SetReels(SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon1);
			PSPDM.playerNowSpinTime = 10;
			Random.InitState(8);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Spin");
			Assert.Equal(coins - 3000, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(3);
			Assert.True(Box(4, "ColorBox"));
			Harness.Wait(2.5f);
			Assert.False(Box(4, "ColorBox"));
			Harness.Wait(8);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
			Assert.Equal(coins - 3000 + PSPDM.playerNowBreauWinCount, PlayerGlobalData.PlayerCoinCount);
		});
	}

	/// <summary>
	/// With rows 0 and 2 of reel 2 forced to EveryThing, CheckWildCenter marks the centre reel with
	/// YellowBox. On the next spin the box is still shown at 2.5 seconds and gone at 4 seconds.
	/// Reel 2 stays all EveryThing, and reel 0 no longer shows three Icon5.
	/// </summary>
	[Fact]
	public void Pirate3AllWildCentreReelIsHeldWhileTheOthersSpin()
	{
		Harness.Run(() =>
		{
			OpenVariant(3, "GameMain3");
			PirateSlotTests.SetReels(SlotItemType.Icon5, SlotItemType.Icon6, SlotItemType.EveryThing);
			Item(2, 0).ChangeType(SlotItemType.EveryThing);
			Item(2, 2).ChangeType(SlotItemType.EveryThing);
			Call("CheckWildCenter");
			Assert.True(Box(2, "YellowBox"));
			Harness.Wait(3);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
			Harness.Click("BottomUI/Content/Spin");
			Harness.Wait(2.5f);
			Assert.True(Box(2, "YellowBox"));
			Harness.Wait(1.5f);
			Assert.False(Box(2, "YellowBox"));
			Assert.True(Item(2, 0).itemType == SlotItemType.EveryThing && Item(2, 1).itemType == SlotItemType.EveryThing && Item(2, 2).itemType == SlotItemType.EveryThing);
			Assert.False(Item(0, 0).itemType == SlotItemType.Icon5 && Item(0, 1).itemType == SlotItemType.Icon5 && Item(0, 2).itemType == SlotItemType.Icon5);
		});
	}

	/// <summary>
	/// Reads an instance field, public or not, of the object's runtime type. Unlike Call it does
	/// not climb to base classes, and a missing name throws because GetField returns null.
	/// </summary>
	static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
	}

	/// <summary>
	/// A click spins for 3000 coins. Holding Spin for 1.2 seconds starts auto play and removes the
	/// Spin button. Clicking AutoSpin returns play to the player and brings Spin back. Home then
	/// closes the machine and shows the lobby's level list.
	/// </summary>
	[Fact]
	public void Pirate4SpinsOnClickAutoSpinsOnHoldAndHomeClosesIt()
	{
		Harness.Run(() =>
		{
			OpenVariant(4, "Priate4SlotMian");
			Assert.IsType<Pirate4MachineCtrl>(SlotsMachineCtrl.instance);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Harness.Click("BottomUI/Content/Spin");
			Assert.Equal(coins - 3000, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(8);
			EngineLoop.Hold("BottomUI/Content/Spin", 1.2f);
			Assert.Equal(GameOpretionState.Auto, PSPDM.gameOpretionSate);
			Assert.Null(Harness.Find("BottomUI/Content/Spin"));
			Harness.Wait(8);
			Assert.True(PSPDM.playerNowSpinTime > 2);
			Harness.Click("BottomUI/Content/AutoSpin");
			Assert.Equal(GameOpretionState.Player, PSPDM.gameOpretionSate);
			Assert.NotNull(Harness.Find("BottomUI/Content/Spin"));
			Harness.Wait(8);
			// The map count is cleared before Home, and the test then expects Home to close the
			// machine within one second.
			PSPDM.playerNowGetMapCount = 0;
			Harness.Click("TopBar/Home");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/Priate4SlotMian"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
		});
	}

	/// <summary>
	/// The first BigWinIcon on reel 1 shows FiveLampTipUI. After BackGame it lights lamp 1, both in
	/// lampStates and at BefoLine child 2. A second reward check shows no tip and turns the same
	/// lamp off again, leaving none lit.
	/// </summary>
	[Fact]
	public void Pirate4BigWinSymbolTogglesItsReelsLampFirstWithATip()
	{
		Harness.Run(() =>
		{
			OpenVariant(4, "Priate4SlotMian");
			// lampStates is read once and kept; as an array it is a reference, so later changes
			// the machine makes to that same array are seen through it.
			bool[] lamps = (bool[])Field(Field(SlotsMachineCtrl.instance, "_slot4RewardClat"), "lampStates");
			PirateSlotTests.SetReels();
			Item(1, 0).ChangeType(SlotItemType.BigWinIcon);
			Call("CheckCanRewardAndDoThing");
			Harness.Wait(0.5f);
			Harness.Click("FiveLampTipUI/Content/BackGame");
			Harness.Wait(1.5f);
			Assert.Null(Harness.Find("FiveLampTipUI"));
			Assert.True(lamps[1]);
			Assert.True(Harness.Find("SlotMachine/BefoLine").transform.GetChild(2).Find("Lamp/Light").gameObject.activeSelf);
			Assert.Equal(GameState.Idle, PSPDM.gameState);
			Call("CheckCanRewardAndDoThing");
			Harness.Wait(0.5f);
			Assert.Null(Harness.Find("FiveLampTipUI"));
			Harness.Wait(1);
			Assert.False(lamps[1]);
			Assert.Equal(0, LitLamps());
		});
	}

	/// <summary>
	/// Lamps 0 to 3 are preset and the tip is switched off by reflection, so a BigWinIcon on reel 4
	/// completes five lamps without a box. After 1.1 seconds the countdown reads "big win 119.",
	/// about two minutes less a second. A 5000 line win is paid as 5000 times the drawn multiplier,
	/// for example 15000 at 3. About 121 seconds after the start, the tip is gone, all lamps are
	/// off, and the same win pays 5000.
	/// </summary>
	[Fact]
	public void Pirate4FiveLampsMultiplyLineWinsForTwoMinutes()
	{
		Harness.Run(() =>
		{
			OpenVariant(4, "Priate4SlotMian");
			Random.InitState(3);
			bool[] lamps = (bool[])Field(Field(SlotsMachineCtrl.instance, "_slot4RewardClat"), "lampStates");
			typeof(Pirate4MachineCtrl).GetField("_isShowFiveLampTip", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(SlotsMachineCtrl.instance, false);
			lamps[0] = lamps[1] = lamps[2] = lamps[3] = true;
			PirateSlotTests.SetReels();
			Item(4, 2).ChangeType(SlotItemType.BigWinIcon);
			Call("CheckCanRewardAndDoThing");
			Harness.Wait(1.1f);
			Assert.StartsWith("big win 119.", Text("Pirate4ToolsUI/BigWinTip/FreeTip/Text"));
			int times = (int)Field(SlotsMachineCtrl.instance, "_bigWinPayOutTimes");
			// The seed-3 multiplier must be one of 2, 3, 5 or 10.
			Assert.Contains(times, new[] { 2, 3, 5, 10 });
			PirateSlotTests.SetReels(SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon1);
			int coins = PlayerGlobalData.PlayerCoinCount;
			Call("CheckCanRewardAndDoThing");
			Assert.Equal(coins + 5000 * times, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(100);
			Assert.StartsWith("big win 1", Text("Pirate4ToolsUI/BigWinTip/FreeTip/Text"));
			Harness.Wait(21);
			Assert.Null(Harness.Find("Pirate4ToolsUI/BigWinTip"));
			Assert.DoesNotContain(true, lamps);
			PirateSlotTests.SetReels(SlotItemType.Icon1, SlotItemType.Icon1, SlotItemType.Icon1);
			coins = PlayerGlobalData.PlayerCoinCount;
			Call("CheckCanRewardAndDoThing");
			Assert.Equal(coins + 5000, PlayerGlobalData.PlayerCoinCount);
		});
	}

	/// <summary>
	/// Three Scatter symbols start free play within 2.5 seconds, and the FreeSpin counter shows 5.
	/// </summary>
	[Fact]
	public void Pirate4FreeSpinsShowTheirCount()
	{
		Harness.Run(() =>
		{
			OpenVariant(4, "Priate4SlotMian");
			PirateSlotTests.SetReels(SlotItemType.Scatter, SlotItemType.Scatter, SlotItemType.Scatter);
			Call("CheckCanRewardAndDoThing");
			Harness.Wait(2.5f);
			Assert.Equal(SlotsMachineState.Free, PSPDM.slotsMachineState);
			Assert.Equal("5", Text("BottomUI/Content/FreeSpin/Times"));
		});
	}
}
