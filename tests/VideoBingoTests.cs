// Video Bingo (with its bet screen and summary, the video-bingo guides 23/24/26),
// and the rules it rests on: the balls chosen ahead for a target bingo count, the call speed levels.
using System.Collections.Generic;
using System.Reflection;
using BingoTime;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// Each test opens lobby level 5 through OpenBet or StartRound and acts on the running game through
/// VdioBingoGameUICtrl. Private state and methods are reached by reflection.
/// </summary>
public class VideoBingoTests
{
	// Lobby level 5 for a level-3 player; with guides the tutorial is not skipped.
	static void OpenBet(bool guides = false, int cards = 2)
	{
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCurrentLevel", 3);
			// The card count goes in through this saved key; StartRound(4) passes 4, and Bingos
			// then sums over every panel in Game.m_Panels.
			PlayerPrefs.SetInt("bingoPlayerLastCardCountKey", cards);
			// Guide 1 is marked done only when guides are not wanted, so OpenBet(true) leaves the
			// first-play guides to run.
			if (!guides) PlayerPrefs.SetInt("TouristGuideState1", 1);
		});
		Harness.Click("Page(Clone)/5");
		Harness.Wait(2);
	}

	// Plays: the rules box on the first round, its Ok, then 3-2-1 and the first ball.
	static void StartRound(int cards = 2)
	{
		OpenBet(false, cards);
		Harness.Click("PlayBinoNow");
		Harness.Wait(3);
		// The rules box's title must read "Video Bingo" before its Ok is pressed.
		Assert.Equal("Video Bingo", Text("MessageBoxBingoTip/Content/Tile"));
		Harness.Click("MessageBoxBingoTip/Content/Ok");
		Harness.Wait(6);
	}

	static string Text(string path) => Harness.Find(path).GetComponent<Text>().text;

	static VdioBingoGameUICtrl Game => (VdioBingoGameUICtrl)BingoGameUiCtrl.instance;

	/// <summary>
	/// The parameter types are built from the arguments' runtime types, so an int argument selects
	/// the overload that takes an int. A null argument would throw at GetType. Only non-public
	/// instance methods declared on VdioBingoGameUICtrl are found.
	/// </summary>
	static object Call(string method, params object[] args)
	{
		var types = new System.Type[args.Length];
		for (int i = 0; i < args.Length; i++) types[i] = args[i].GetType();
		return typeof(VdioBingoGameUICtrl).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, types, null).Invoke(Game, args);
	}

	// Bingos that the balls give on the round's cards (the free centre counts).
	static int Bingos(List<int> balls)
	{
		int count = 0;
		foreach (BingoTimeGamePanelCtrl panel in Game.m_Panels)
		{
			// A fresh 5 by 5 shape per panel is filled with that card's numbers and marked with
			// the given balls. Its centre cell [2,2] is selected, so a line through the centre
			// needs only four balls.
			var shape = new BingoShape(5, 5);
			shape.InitShapeNumber(panel.panelNumber);
			shape.SetShapeState(balls);
			shape.shape[2, 2].isSelect = true;
			count += shape.GetShapeBingo().Count;
		}
		return count;
	}

	// Frames until the balls-left count changes; the seconds that took.
	static float UntilNextCall()
	{
		string left = Text("ToolUI/NumberLeft");
		int frames = 0;
		// Steps one frame at a time until the balls-left text changes, capped at 300 frames. If
		// nothing is called, the result is 300 frames' worth of time.
		while (Text("ToolUI/NumberLeft") == left && frames < 300) { EngineLoop.Frame(); frames++; }
		return frames * EngineLoop.FrameStep;
	}

	/// <summary>
	/// With seed 1, the first ball leaves 28. The board has 75 number cells, and the called number
	/// is coloured unlike an uncalled one. At speed 5, a daub on a never-called number is refused
	/// and a daub on a called one is taken. After the balls run out, buying an extra ball or the
	/// rocket adds no ball, and End leads to the summary.
	/// </summary>
	[Fact]
	public void RoundCallsBallsTakesDaubsThenOffersUnpaidBallsAndRocketAndEnds()
	{
		Harness.Run(() =>
		{
			Random.InitState(1);
			StartRound();
			Harness.Wait(1);
			Assert.Equal("28", Text("ToolUI/NumberLeft"));
			Transform row = Harness.Find("ToolUI/BallContaner").transform, board = Harness.Find("NumberShow/Numbers").transform;
			Assert.Equal(1, row.childCount);
			int first = int.Parse(row.GetChild(0).Find("Number").GetComponent<Text>().text);
			// One board child is not a number, so number n sits at child index n; ball 12, for
			// example, is child 12.
			Assert.Equal(75, board.childCount - 1);
			// Only one ball has been called, so child 2, or child 1 when the first ball is 1, is
			// an uncalled number to compare colours with.
			Assert.NotEqual(board.GetChild(first).GetComponent<Text>().color, board.GetChild(first == 1 ? 2 : 1).GetComponent<Text>().color);
			Harness.Click("ToolUI/menu");
			Harness.Click("Speed/5");
			Harness.Click("Content/CloseButton");
			BingoTimeGamePanelCtrl panel = Game.m_Panels[0];
			var balls = (List<int>)typeof(VdioBingoGameUICtrl).GetField("_bingoNumbers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
			// _bingoNumbers holds the round's balls, so a node not in it is never called and its
			// daub must stay None.
			BingoGirdNode never = panel.gird.allNewGirdNodes.Find(n => n.itemState == ItemState.None && !balls.Contains(n.number)), called = null;
			Assert.True(EngineLoop.Tap(BingoTests.Cell(0, panel.gird.allNewGirdNodes.IndexOf(never))));
			// At most 28 calls are waited for, the number left. The loop stops at the first called
			// ball that sits unmarked on card 0.
			for (int i = 0; i < 28 && called == null; i++)
			{
				UntilNextCall();
				int last = int.Parse(row.GetChild(row.childCount - 1).Find("Number").GetComponent<Text>().text);
				called = panel.gird.allNewGirdNodes.Find(n => n.number == last && n.itemState == ItemState.None);
			}
			Assert.True(EngineLoop.Tap(BingoTests.Cell(0, panel.gird.allNewGirdNodes.IndexOf(called))));
			Harness.Wait(0.5f);
			Assert.Equal(ItemState.Selected, called.itemState);
			Assert.Equal(ItemState.None, never.itemState);
			Harness.Wait(32);
			Assert.Equal("0", Text("ToolUI/NumberLeft"));
			Assert.True(row.childCount <= 5);
			// The second field of the round timer, split on ':', must lie between 1 and 44.
			Assert.InRange(int.Parse(Text("ToolUI/GameTime/Time").Split(':')[1]), 1, 44);
			Harness.Click("Ball/AddBallButton(Clone)");
			Harness.Click("BuyAddBall/content/Buy");
			Harness.Wait(2);
			Assert.Equal("0", Text("ToolUI/NumberLeft"));
			Assert.Null(Harness.Find("Ball/AddBallButton(Clone)"));
			Harness.Click("BuyAddBall/content/NoBuy");
			Harness.Click("HuoJianEffect/HuoJian");
			Harness.Click("BuyHuoJian/content/Buy");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("ReadingUI/BuyHuoJian"));
			Harness.Click("BuyHuoJian/content/NoBuy");
			Harness.Click("GameTime/EndButton");
			Assert.Equal("Round over!", Text("ReadingUI/GameOverTip/Text"));
			Harness.Wait(5);
			Assert.NotNull(Harness.Find("Canvas/BingoTimeSumary"));
			Assert.Null(Harness.Find("Canvas/VdioGameMain"));
		});
	}

	/// <summary>
	/// While the menu is open, no ball is called for 12 seconds. Each speed level then calls at its
	/// own interval, and ReturnGame leaves for the lobby.
	/// </summary>
	[Fact]
	public void MenuPausesCallsAndEachSpeedLevelCallsAtItsPace()
	{
		Harness.Run(() =>
		{
			StartRound();
			Harness.Click("ToolUI/menu");
			Assert.Equal(PlayerGlobalData.transparent, Harness.Find("Speed/3").GetComponent<Image>().color);
			string left = Text("ToolUI/NumberLeft");
			Harness.Wait(12);
			Assert.Equal(left, Text("ToolUI/NumberLeft"));
			Harness.Click("Content/CloseButton");
			Harness.Wait(1);
			// Entry level - 1 is the interval of that level: level 1 calls every 6 seconds, level
			// 5 every second, each within 0.1 seconds.
			float[] seconds = { 6, 5, 4, 3, 1 };
			for (int level = 5; level >= 1; level--)
			{
				Harness.Click("ToolUI/menu");
				Harness.Click("Speed/" + level);
				Assert.Equal(Color.white, Harness.Find("Speed/" + level).GetComponent<Image>().color);
				Harness.Click("Content/CloseButton");
				Harness.Wait(1);
				// The first wait lines up with a call, so the second measures one whole interval.
				// At level 2, for example, it must fall between 4.9 and 5.1 seconds.
				UntilNextCall();
				Assert.InRange(UntilNextCall(), seconds[level - 1] - 0.1f, seconds[level - 1] + 0.1f);
			}
			Harness.Wait(2);
			Harness.Click("ToolUI/menu");
			Harness.Click("Content/ReturnGame");
			Harness.Wait(2);
			Assert.NotNull(Harness.Find("Canvas/Dating"));
			Assert.Null(Harness.Find("Canvas/VdioGameMain"));
		});
	}

	/// <summary>
	/// On four cards, each target from 0 to 5 is drawn 20 times. Each draw gives 29 balls from 1 to
	/// 75. Target 0 must give no bingo, and the mean must lie within half a bingo of the target;
	/// for target 3 the 20 draws must total 50 to 70.
	/// </summary>
	[Fact]
	public void BallsChosenAheadGiveAboutTheTargetBingoCount()
	{
		Harness.Run(() =>
		{
			Random.InitState(5);
			StartRound(4);
			for (int target = 0; target <= 5; target++)
			{
				int sum = 0;
				for (int k = 0; k < 20; k++)
				{
					var balls = (List<int>)Call("GetBingoNumber", target);
					Assert.Equal(29, balls.Count);
					Assert.All(balls, n => Assert.InRange(n, 1, 75));
					int bingos = Bingos(balls);
					if (target == 0) Assert.Equal(0, bingos);
					sum += bingos;
				}
				Assert.InRange(sum / 20f, target - 0.5f, target + 0.5f);
			}
			// For each card count, the share of 2000 GetBingoCount draws above zero must be within
			// 0.04 of its entry. With 3 cards, for example, the entry is 0.5, so 920 to 1080
			// draws, each with a target from 1 to 4.
			float[] chance = { 0.3f, 0.4f, 0.5f, 0.6f };
			for (int cards = 1; cards <= 4; cards++)
			{
				int won = 0;
				for (int k = 0; k < 2000; k++)
				{
					int target = (int)Call("GetBingoCount", cards);
					if (target > 0) { won++; Assert.InRange(target, 1, cards + 1); }
				}
				Assert.InRange(won / 2000f, chance[cards - 1] - 0.04f, chance[cards - 1] + 0.04f);
			}
		});
	}

	/// <summary>
	/// Guide 26's button starts the round. During guide 23, card 0 cannot be clicked, and its four
	/// arrow steps leave five cells selected. Guide 24 follows, the round ends at the summary, and
	/// guides 23, 24 and 26 all read state 1.
	/// </summary>
	[Fact]
	public void FirstPlayRunsBetAndVideoGuidesToTheSummary()
	{
		Harness.Run(() =>
		{
			Random.InitState(2);
			OpenBet(true);
			Harness.Wait(2);
			Harness.Click("Canvas/26/Button");
			Harness.Wait(3);
			Harness.Click("MessageBoxBingoTip/Content/Ok");
			Harness.Wait(7);
			Assert.False(Game.m_Panels[0].gird.girdCanClick);
			for (int step = 0; step < 4; step++)
			{
				Harness.Click("Canvas/23/Arrow/Button");
				Harness.Wait(3.5f);
			}
			Assert.Equal(5, Game.m_Panels[0].gird.allNewGirdNodes.FindAll(n => n.itemState == ItemState.Selected).Count);
			Assert.NotNull(Harness.Find("Canvas/24"));
			Harness.Wait(8);
			Assert.NotNull(Harness.Find("Canvas/BingoTimeSumary"));
			foreach (int guide in new[] { 23, 24, 26 })
				Assert.Equal(1, TouristGuideManager.GetTouristGuideState(guide));
		});
	}
}
