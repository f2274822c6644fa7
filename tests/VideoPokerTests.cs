// One-hand video poker, its type select and lobby scene with its start tip,
// settings and rulers, the guides on first play and back to the lobby, and the rules they rest on.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>
/// Most tests open the one-hand game from the lobby or from VideoPokerScene. Some replace the dealt
/// cards with a fixed hand through PukerListCtrl. The last three call the pay evaluators directly.
/// Coins start at 2000, and in the "$ 1" denomination one bet unit costs 100.
/// </summary>
public class VideoPokerTests
{
	// The lobby's level 6 (one hand) for a level-3 player with the game guide done.
	static PukerListCtrl OpenOneHand()
	{
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCurrentLevel", 3);
			// Guide 3 is marked done; the first-play test shows it is the guide that runs on this
			// game.
			PlayerPrefs.SetInt("TouristGuideState3", 1);
		});
		Harness.Click("Page(Clone)/6");
		Harness.Wait(1);
		return Harness.Find("PukerList").GetComponent<PukerListCtrl>();
	}

	// Deals, puts the given hand on the table, holds it all and draws.
	static void PlayHand(PukerListCtrl list, int[] hand)
	{
		Harness.Click("Bottom/Deal");
		Harness.Wait(2);
		// The dealt cards are replaced by the given hand, and holding all five makes the draw keep
		// it, so the pay is for that hand alone.
		list.ReSetPukerNumber(hand);
		for (int i = 1; i <= 5; i++)
		{
			// The first card is named "Puker(Clone)" and the others "Puker(Clone)#2" to "#5".
			Harness.Click("PukerList/Puker(Clone)" + (i == 1 ? "" : "#" + i));
		}
		Harness.Click("Bottom/Deal");
		Harness.Wait(1);
	}

	static string Text(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	/// <summary>
	/// Without guide 3 set, its steps drive play. Step 1 deals for 100 coins, leaving 1900. Steps 2
	/// and 3 hold card 3, and step 1 again draws. The jacks pay 100, back to 2000, after which the
	/// guide closes with state 1 and Back returns to the lobby.
	/// </summary>
	[Fact]
	public void FirstPlayGuideDealsHoldsDrawsPaysAndBackReturnsToLobby()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 3));
			Harness.Click("Page(Clone)/6");
			Harness.Wait(1);
			Assert.Equal("Jacks or Better", Text("Head/GameType/Text"));
			Assert.Equal("ROYAL FLUSH", Text("Head/Heads/Title(Clone)"));
			Assert.Equal("4000", Text("Head/Gird/Column(Clone)#5/Pay(Clone)"));
			Harness.Click("3/Step/1/Button");
			Harness.Wait(3);
			Assert.Equal(1900, PlayerGlobalData.PlayerCoinCount);
			Assert.NotNull(Harness.Find("PukerList/Puker(Clone)/Face"));
			Harness.Click("3/Step/2/Button");
			Harness.Click("3/Step/3/Button");
			Assert.NotNull(Harness.Find("Puker(Clone)#3/HeldMark"));
			Harness.Click("3/Step/1/Button");
			Harness.Wait(3);
			Assert.Equal("JACKS OR BETTER", Text("Head/RewardTips/Text"));
			Assert.Equal("100", Text("Head/WinText"));
			Assert.Equal(2000, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(6);
			Assert.Null(Harness.Find("Canvas/3"));
			Assert.Equal(1, TouristGuideManager.GetTouristGuideState(3));
			Harness.Click("Head/BackButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/11"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
		});
	}

	[Fact]
	public void DealChargesStakeHeldCardStaysDrawReplacesRestAndPaysByTable()
	{
		Harness.Run(() =>
		{
			PukerListCtrl list = OpenOneHand();
			// One press of Bet1 raises the bet to 2, so the deal costs 200: 2000 becomes 1800.
			Harness.Click("Bottom/Bet1");
			Assert.Equal("2", Text("Bottom/NowBet"));
			Harness.Click("Bottom/Deal");
			Assert.Equal(1800, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(2);
			int[] dealt = list.GetPukerNumbers();
			Harness.Click("PukerList/Puker(Clone)#2");
			Harness.Click("Bottom/Deal");
			Harness.Wait(3);
			int[] drawn = list.GetPukerNumbers();
			for (int i = 0; i < 5; i++)
			{
				// The held second card must come back unchanged, and every other card must be new,
				// not one of the five dealt.
				Assert.True(i == 1 ? drawn[i] == dealt[i] : System.Array.IndexOf(dealt, drawn[i]) < 0);
			}
			// A full house pays 9 a unit at bet 2: 18 x the 100-coin denomination.
			int coins = PlayerGlobalData.PlayerCoinCount;
			PlayHand(list, new int[] { 31, 32, 33, 121, 122 });
			Assert.Equal("FULL HOUSE", Text("Head/RewardTips/Text"));
			// 200 is the stake at bet 2, and 1800 is the full-house win.
			Assert.Equal(coins - 200 + 1800, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal("1,800", Text("Head/WinText"));
		});
	}

	[Fact]
	public void TooFewCoinsDealsNothing()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(() =>
			{
				PlayerPrefs.SetInt("PlayerCurrentLevel", 3);
				PlayerPrefs.SetInt("TouristGuideState3", 1);
				PlayerPrefs.SetInt("PlayerCoinCount", 20);
			});
			Harness.Click("Page(Clone)/6");
			Harness.Wait(1);
			Assert.Equal("5 \uffe0", Text("Bottom/YaZhuSelect/Text"));
			Harness.Click("Bottom/Bet5");
			Harness.Click("Bottom/Deal");
			Harness.Wait(2);
			Assert.Equal(20, PlayerGlobalData.PlayerCoinCount);
			Assert.Null(Harness.Find("PukerList/Puker(Clone)/Face"));
		});
	}

	[Fact]
	public void BetButtonsSpeedAndDenominationPanel()
	{
		Harness.Run(() =>
		{
			OpenOneHand();
			string bets = "";
			for (int i = 0; i < 5; i++)
			{
				Harness.Click("Bottom/Bet1");
				bets += Text("Bottom/NowBet");
			}
			// Five presses of Bet1 show 2, 3, 4, 5 and then 4.
			Assert.Equal("23454", bets);
			Harness.Click("Bottom/Bet5");
			Assert.Equal(5, VideoPukerDataMannager.nowBreauceTimes);
			// Clicking the pay table's second column sets the bet button to 2.
			Harness.Click("Head/Gird/Column(Clone)#2");
			Assert.Equal("2", Text("Bottom/Bet1/Text"));
			// Each press of Speed changes which speed child is shown.
			Harness.Click("Bottom/Speed");
			Assert.NotNull(Harness.Find("Bottom/Speed/3"));
			Harness.Click("Bottom/Speed");
			Assert.Null(Harness.Find("Bottom/Speed/2"));
			// The panel opens on the denomination in use ($1); a drag of one item down picks 25.
			Assert.Equal("$ 1", Text("Bottom/YaZhuSelect/Text"));
			Harness.Click("Bottom/YaZhuSelect");
			YaZhuPanelCtrl panel = YaZhuPanelCtrl.instance;
			PointerEventData drag = new PointerEventData { delta = new Vector2(0, -30) };
			panel.OnBeginDrag(drag);
			panel.OnDrag(drag);
			Harness.Wait(0.5f);
			panel.OnEndDrag(drag);
			Harness.Wait(1);
			Harness.Click("YaZhuPanel/Select");
			Assert.Null(Harness.Find("YaZhuPanel"));
			Assert.Equal("25 \uffe0", Text("Bottom/YaZhuSelect/Text"));
			Assert.Equal(25, VideoPukerDataMannager.nowBreauceBet);
		});
	}

	[Fact]
	public void DragOnTheDenominationWheelSetsTheNextDealsStake()
	{
		Harness.Run(() =>
		{
			OpenOneHand();
			// A drag up from $1 runs past the top value, $5, and stops there; a long drag down stops at the lowest.
			Harness.Click("Bottom/YaZhuSelect");
			Assert.True(EngineLoop.Drag("YaZhuPanel", 80));
			Harness.Wait(1);
			Harness.Click("YaZhuPanel/Select");
			Assert.Null(Harness.Find("YaZhuPanel"));
			Assert.Equal("$ 5", Text("Bottom/YaZhuSelect/Text"));
			Harness.Click("Bottom/YaZhuSelect");
			Assert.True(EngineLoop.Drag("YaZhuPanel", -400));
			Harness.Wait(1);
			Harness.Click("YaZhuPanel/Select");
			Assert.Equal("5 \uffe0", Text("Bottom/YaZhuSelect/Text"));
			Harness.Click("Bottom/Deal");
			Assert.Equal(1995, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void DoubleUpWinDoublesAndLossLosesTheWin()
	{
		Harness.Run(() =>
		{
			PukerListCtrl list = OpenOneHand();
			// A pair of jacks wins 100. Double shows the dealer's card face up and the others face
			// down.
			PlayHand(list, new int[] { 111, 112, 23, 54, 96 });
			int coins = PlayerGlobalData.PlayerCoinCount;
			Assert.Equal("100", Text("Head/WinText"));
			Harness.Click("Bottom/Double");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Bottom/DoubleTip"));
			Assert.NotNull(Harness.Find("PukerList/Puker(Clone)/Face"));
			Assert.NotNull(Harness.Find("PukerList/Puker(Clone)#3/Back"));
			// The dealer's 7 against a face-down 9: the 9 wins.
			list.SetDounblePuker(new int[] { 71, 21, 91, 41, 131 });
			Harness.Click("PukerList/Puker(Clone)#3");
			Harness.Wait(1.5f);
			Assert.Equal("YOU WIN", Text("Head/RewardTips/Text"));
			Assert.Equal("200", Text("Head/WinText"));
			// coins already held the 100 win, so the doubled win of 200 adds 100 more.
			Assert.Equal(coins + 100, PlayerGlobalData.PlayerCoinCount);
			Harness.Click("Bottom/Double");
			Harness.Wait(1);
			// Card 2 of the same forced cards loses to the dealer's card. The whole win of 200 is
			// gone, ending 100 below coins, and the double tip closes.
			list.SetDounblePuker(new int[] { 71, 21, 91, 41, 131 });
			Harness.Click("PukerList/Puker(Clone)#2");
			Harness.Wait(1.5f);
			Assert.Equal("YOU LOST", Text("Head/RewardTips/Text"));
			Assert.Equal(coins - 100, PlayerGlobalData.PlayerCoinCount);
			Assert.Null(Harness.Find("Bottom/DoubleTip"));
		});
	}

	[Fact]
	public void BigWinTipCountsUpAndClosesItself()
	{
		Harness.Run(() =>
		{
			PukerListCtrl list = OpenOneHand();
			// Four of a kind pays 25 times the stake: the "mega" tip (20 or more, under 30).
			PlayHand(list, new int[] { 81, 82, 83, 84, 21 });
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("VideoPukerWinTip/Content/2"));
			Assert.Null(Harness.Find("VideoPukerWinTip/Content/1"));
			Harness.Wait(1.2f);
			// Four of a kind at bet 1 in the "$ 1" denomination: 25 times 100 is 2,500.
			Assert.Equal("2,500", Text("VideoPukerWinTip/Content/WinText"));
			Harness.Wait(3);
			Assert.Null(Harness.Find("Canvas/VideoPukerWinTip"));
		});
	}

	[Fact]
	public void OneHandAfterMultiHandOnTheSameGameIndexPaysItsOwnFiveCoinTable()
	{
		Harness.Run(() =>
		{
			// Both replacements only apply if the entries read exactly so. They move GameMain/11
			// and GameMain/9 from gameindex 1 to 2, so both share one index. The one-hand game
			// opened after the other must still show its own 4000 entry.
			Harness.EditLevelData(data => data.Replace("GameMain/11\", \"gameindex\": 1", "GameMain/11\", \"gameindex\": 2").Replace("GameMain/9\", \"gameindex\": 1", "GameMain/9\", \"gameindex\": 2"));
			Harness.StartGame(() => { PlayerPrefs.SetInt("PlayerCurrentLevel", 4); PlayerPrefs.SetInt("TouristGuideState3", 1); PlayerPrefs.SetInt("TouristGuideState5", 1); });
			Harness.Click("Page(Clone)/7");
			Harness.Wait(1);
			Harness.Click("Tool/Home");
			Harness.Wait(3);
			Harness.Click("Page(Clone)/6");
			Harness.Wait(1);
			Assert.Equal("4000", Text("Head/Gird/Column(Clone)#5/Pay(Clone)"));
		});
	}

	/// <summary>
	/// Passed as the setup to StartGame, so guide 1 is marked done before the scene starts.
	/// </summary>
	static void SkipGuides()
	{
		PlayerPrefs.SetInt("TouristGuideState1", 1);
	}

	[Fact]
	public void VideoPokerSceneBackFromGameOpensItsLobbyWithCoinsLeft()
	{
		Harness.Run(() =>
		{
			// The second argument is the seconds to wait, as the named argument seconds shows.
			// VideoPokerScene.Build sets up the video poker scene in place of the plain lobby.
			Harness.StartGame(SkipGuides, 16f, VideoPokerScene.Build);
			Harness.Click("Page(Clone)/1");
			Harness.Wait(1);
			// The hand pays nothing, so the 100 stake is lost and the scene lobby shows 1,900.
			PlayHand(Harness.Find("PukerList").GetComponent<PukerListCtrl>(), new int[] { 21, 43, 65, 87, 132 });
			Harness.Click("Head/BackButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/11"));
			Assert.Null(Harness.Find("Canvas/Dating"));
			Assert.Null(Harness.Find("Canvas/LoadingUI"));
			Assert.Equal("1,900", Text("VideoPukerDating/TopBar/Coin/Count"));
			Assert.NotNull(Harness.Find("VideoPukerDating/TypeSelect/Content/GameSelect/Page(Clone)/4"));
		});
	}

	[Fact]
	public void VideoPokerSceneLevelPlaysItsOwnRulerEntry()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(SkipGuides, 16f, VideoPokerScene.Build);
			Harness.Click("Page(Clone)/2");
			Harness.Wait(1);
			Assert.Equal("Tens or Better", Text("Head/GameType/Text"));
			// A pair of tens pays one unit here, nothing under Jacks or Better.
			PlayHand(Harness.Find("PukerList").GetComponent<PukerListCtrl>(), new int[] { 101, 102, 33, 54, 76 });
			Assert.Equal("TENS OR BETTER", Text("Head/RewardTips/Text"));
			// Stake 100 and a win of 100 leave the balance at 2000.
			Assert.Equal(2000, PlayerGlobalData.PlayerCoinCount);
			Harness.Click("Head/BackButton");
			Harness.Wait(1);
			Harness.Click("Page(Clone)/3");
			Harness.Wait(1);
			Assert.Equal("Bonus Poker", Text("Head/GameType/Text"));
			Assert.Equal("4 ACES", Text("Head/Heads/Title(Clone)#3"));
			// A full house pays 8 in Bonus Poker (9 in Jacks or Better).
			PlayHand(Harness.Find("PukerList").GetComponent<PukerListCtrl>(), new int[] { 31, 32, 33, 121, 122 });
			// 8 units of 100 is 800.
			Assert.Equal("800", Text("Head/WinText"));
		});
	}

	[Fact]
	public void VideoPokerSceneStartTipComesFirstYesLeadsIntoGuidesNoSkipsThem()
	{
		Harness.Run(() =>
		{
			// With no setup and five seconds, no guide, game or lobby page exists yet. The start
			// tip then asks. Yes opens guide 2, puts level 1 in play and starts guide 3; after a
			// new start, No opens the lobby and level 2 runs without guide 3.
			Harness.StartGame(null, 5f, VideoPokerScene.Build);
			Assert.Null(Harness.Find("Canvas/2"));
			Assert.Null(Harness.Find("Canvas/11"));
			Assert.Null(Harness.Find("Page(Clone)/1"));
			Harness.Wait(11);
			Harness.Click("Canvas/4/TexBox/Yes");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/2"));
			Harness.Wait(4);
			Assert.Equal(1, PlayerGlobalData.gameNowPlayLevel);
			Assert.NotNull(Harness.Find("Canvas/3/Step/1"));
			Harness.StartGame(null, 1f, VideoPokerScene.Build);
			Harness.Click("Canvas/4/TexBox/No");
			Harness.Wait(5);
			Assert.Null(Harness.Find("Canvas/2"));
			Harness.Click("Page(Clone)/2");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/11"));
			Assert.Null(Harness.Find("Canvas/3"));
		});
	}

	[Fact]
	public void VideoPokerSceneSetOpensItsSettingsKeptAcrossRestart()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(SkipGuides, 1f, VideoPokerScene.Build);
			Harness.Click("VideoPukerDating/TopBar/Set");
			Harness.Click("VideoPukerSetUI/Content/SoundEffect");
			Assert.NotNull(Harness.Find("VideoPukerSetUI/Content/SoundEffect/OFF"));
			Harness.Click("VideoPukerSetUI/Content/CloseButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/VideoPukerSetUI"));
			EngineLoop.DataPath = EngineLoop.DataPath; // a restart reads PlayerPrefs back from their file
			Harness.Restart(null, 1f, VideoPokerScene.Build);
			Harness.Click("VideoPukerDating/TopBar/Set");
			Assert.NotNull(Harness.Find("VideoPukerSetUI/Content/SoundEffect/OFF"));
			Harness.Click("VideoPukerSetUI/Content/SoundEffect");
			Assert.NotNull(Harness.Find("VideoPukerSetUI/Content/SoundEffect/ON"));
			// The sound-effect setting is saved as 1 once it is back on.
			Assert.Equal(1, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey));
		});
	}

	[Fact]
	public void JacksOrBetterRanksEveryHandAndLowPairPaysNothing()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(seconds: 0f);
			// The game type and level are set before the evaluator is built, so it rates hands for
			// level 6's video poker.
			GameTypeMannager.gamePlayType = GamePalyType.VideoPuker;
			PlayerGlobalData.gameNowPlayLevel = 6;
			VideoPukerRewardManarger rules = new VideoPukerRewardManarger();
			int[][] hands =
			{
				new int[] { 101, 102, 33, 54, 76 },   // pair of tens: nothing
				new int[] { 21, 43, 65, 87, 132 },    // nothing at all
				new int[] { 111, 112, 33, 54, 76 },   // jacks
				new int[] { 11, 12, 33, 54, 76 },     // aces
				new int[] { 21, 22, 51, 52, 134 },    // two pair
				new int[] { 71, 72, 73, 24, 133 },    // three of a kind
				new int[] { 21, 32, 43, 54, 63 },     // straight
				new int[] { 101, 112, 123, 134, 11 }, // straight ten to ace
				new int[] { 21, 51, 71, 91, 121 },    // flush
				new int[] { 31, 32, 33, 121, 122 },   // full house
				new int[] { 81, 82, 83, 84, 21 },     // four of a kind
				new int[] { 52, 62, 72, 82, 92 },     // straight flush
				new int[] { 103, 113, 123, 133, 13 }, // royal flush
			};
			string ranks = "";
			foreach (int[] hand in hands)
			{
				// Each rank is a single digit, so the concatenated string holds one character per
				// hand in the list's order.
				ranks += rules.GetRewardTimes(hand);
			}
			Assert.Equal("0011234456789", ranks);
		});
	}

	[Fact]
	public void WildCardEvaluatorCountsJokerAsTheBestCard()
	{
		Harness.Run(() =>
		{
			int[] joker = { 152 };
			// Each expected value is the code the evaluator returns for the hand named in its
			// trailing comment, with 152 given as the wild card.
			Assert.Equal(21, VideoPokerManager.GetTypeTimes(new int[] { 152, 21, 43, 65, 117 }, joker));  // a pair
			Assert.Equal(23, VideoPokerManager.GetTypeTimes(new int[] { 111, 112, 152, 43, 65 }, joker)); // three of a kind
			Assert.Equal(26, VideoPokerManager.GetTypeTimes(new int[] { 21, 22, 152, 43, 44 }, joker));   // full house
			Assert.Equal(27, VideoPokerManager.GetTypeTimes(new int[] { 21, 22, 23, 152, 44 }, joker));   // four of a kind
			Assert.Equal(10, VideoPokerManager.GetTypeTimes(new int[] { 21, 22, 23, 24, 152 }, joker));   // five of a kind
			Assert.Equal(24, VideoPokerManager.GetTypeTimes(new int[] { 21, 32, 152, 54, 63 }, joker));   // straight
			Assert.Equal(25, VideoPokerManager.GetTypeTimes(new int[] { 21, 51, 152, 91, 121 }, joker));  // flush
			Assert.Equal(28, VideoPokerManager.GetTypeTimes(new int[] { 52, 62, 152, 82, 92 }, joker));   // straight flush
			Assert.Equal(29, VideoPokerManager.GetTypeTimes(new int[] { 103, 113, 152, 133, 13 }, joker));// royal flush
			Assert.Equal(0, VideoPokerManager.GetTypeTimes(new int[] { 21, 43, 65, 87, 132 }, joker));    // no joker: nothing
		});
	}

	[Fact]
	public void PayAtBetFiveTakesTheSpecialEntryForTheTopHand()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(seconds: 0f);
			GameTypeMannager.gamePlayType = GamePalyType.VideoPuker;
			PlayerGlobalData.gameNowPlayLevel = 6;
			VideoPukerDataMannager.nowBreauceTimes = 4;
			// The top hand, entry 8, pays 1000 at bet 4 but 4000 at bet 5. Other entries scale
			// with the bet: entry 4 gives 24 at bet 4 and 30 at bet 5, 6 per unit. Entry 0 gives 5
			// at bet 5.
			Assert.Equal(1000, VideoPukerDataMannager.GetRewarTimesByBetTimes(8));
			Assert.Equal(24, VideoPukerDataMannager.GetRewarTimesByBetTimes(4));
			VideoPukerDataMannager.nowBreauceTimes = 5;
			Assert.Equal(4000, VideoPukerDataMannager.GetRewarTimesByBetTimes(8));
			Assert.Equal(250, VideoPukerDataMannager.GetRewarTimesByBetTimes(7));
			Assert.Equal(30, VideoPukerDataMannager.GetRewarTimesByBetTimes(4));
			Assert.Equal(5, VideoPukerDataMannager.GetRewarTimesByBetTimes(0));
		});
	}
}
