// Multi-hand and multi-level video poker, their guides on first play and back to the
// lobby, and the rules they rest on: the charge for N hands, held cards reaching every hand, the
// level climb and the total paid at the end.
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MultiPokerTests
{
	// The lobby's level 7 (multi-hand) or 8 (multi-level) for a level-4 player with its guide done.
	static void Open(int level)
	{
		Harness.StartGame(() =>
		{
			PlayerPrefs.SetInt("PlayerCurrentLevel", 4);
			// Level minus 2 gives the guide index, so level 7 marks guide 5 and level 8 marks
			// guide 6 as done (state 1), the same guides the guide tests finish.
			PlayerPrefs.SetInt("TouristGuideState" + (level - 2), 1);
		});
		Harness.Click("Page(Clone)/" + level);
		Harness.Wait(1);
	}

	static PukerListCtrl List(string path)
	{
		return Harness.Find(path).GetComponent<PukerListCtrl>();
	}

	static string Text(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	// Puts the hand on the level's dealt cards, holds them all and draws.
	static void PlayLevel(string level, int[] hand)
	{
		// Overwriting the dealt cards before holding all five makes the draw keep exactly these
		// cards; the first card's path has no #suffix, so i == 1 is special-cased.
		List("PukerLists/" + level).ReSetPukerNumber(hand);
		for (int i = 1; i <= 5; i++)
		{
			Harness.Click(level + "/Puker" + (i == 1 ? "" : "#" + i));
		}
		Harness.Click("Bottom/Deal");
	}

	[Fact]
	public void MultiHandGuideChargesFiveHandsCopiesHeldAcesAndPaysEveryHand()
	{
		Harness.Run(() =>
		{
			Random.InitState(1);
			// Guide 5 is left unset here, so card 7 opens the guide, whose step buttons drive the
			// round; the seed makes its dealt cards repeatable.
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 4));
			Harness.Click("Page(Clone)/7");
			Harness.Wait(1);
			Assert.Equal("5", Text("Tool/HandLineCount/NowCount"));
			Harness.Click("5/Step/1/Button");
			Harness.Wait(3);
			// The stake is 25 per hand, so five hands charge 125 and leave 1875.
			Assert.Equal(2000 - 25 * 5, PlayerGlobalData.PlayerCoinCount);
			Harness.Click("5/Step/2/Button");
			Harness.Click("5/Step/3/Button");
			Harness.Click("5/Step/1/Button");
			Harness.Wait(4);
			// Every hand keeps the held pair of aces, so each pays and gets its tip.
			for (int k = 1; k <= 4; k++)
			{
				int[] hand = List("SlavePukers/5/Hand" + k).GetPukerNumbers();
				Assert.Equal(new int[] { 11, 12 }, new int[] { hand[0], hand[2] });
			}
			// Five tips means one per paying hand: the main hand plus Hand1 to Hand4.
			Assert.Equal(5, Harness.Find("Tool/Tips/TipTemp").transform.childCount);
			int win = int.Parse(Text("Bottom/winText"));
			// At 25 or more per hand the total is at least 125, and it is credited on top of 1875
			// straight away.
			Assert.True(win >= 5 * 25);
			Assert.Equal(1875 + win, PlayerGlobalData.PlayerCoinCount);
			// Six seconds later the guide panel has closed and its state is saved as 1.
			Harness.Wait(6);
			Assert.Null(Harness.Find("Canvas/5"));
			Assert.Equal(1, TouristGuideManager.GetTouristGuideState(5));
			Harness.Click("Tool/Home");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/9"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
		});
	}

	[Fact]
	public void ChargeIsBetTimesStakeTimesHandsAndHandCountIsKept()
	{
		Harness.Run(() =>
		{
			Open(7);
			Harness.Click("Tool/HandLineCount");
			Assert.Equal("7", Text("Tool/HandLineCount/NowCount"));
			// One tap moves 5 to 7 hands, made of the main list plus six slave hands, so Hand6
			// exists and the 5-hand group is gone.
			Assert.NotNull(Harness.Find("SlavePukers/7/Hand6"));
			Assert.Null(Harness.Find("SlavePukers/5"));
			Harness.Click("Bottom/Plays");
			Harness.Click("PayTable/Content/Gird/Column(Clone)#3");
			Assert.Equal("3", Text("Bottom/NowBet"));
			Assert.Equal("750", Text("PayTable/Content/Gird/Column(Clone)#3/Pay(Clone)"));
			Harness.Click("Bottom/Deal");
			// Bet 3 at 25 per unit over 7 hands charges 525, leaving 1475.
			Assert.Equal(2000 - 25 * 3 * 7, PlayerGlobalData.PlayerCoinCount);
			Harness.Restart();
			Harness.Click("Page(Clone)/7");
			Harness.Wait(1);
			// The count of 7 survives the restart, and taps then cycle 7, 9, 5.
			Assert.Equal("7", Text("Tool/HandLineCount/NowCount"));
			Harness.Click("Tool/HandLineCount");
			Harness.Click("Tool/HandLineCount");
			Assert.Equal("5", Text("Tool/HandLineCount/NowCount"));
		});
	}

	[Fact]
	public void HeldCardReachesEveryHandReleaseHidesItAndDrawKeepsIt()
	{
		Harness.Run(() =>
		{
			Open(7);
			Harness.Click("Tool/HandLineCount");
			Harness.Click("Tool/HandLineCount");
			Harness.Click("Bottom/Deal");
			Harness.Wait(2);
			// The second card is read before any tap so the copies can be compared with it later.
			int held = List("PukerLists/PukerList").GetPukerNumbers()[1];
			Harness.Click("PukerList/Puker(Clone)#2");
			Harness.Click("PukerList/Puker(Clone)#2");
			// The first tap holds and the second releases, which turns that card face down in the
			// copies, as Hand8 shows; the third tap holds it again.
			Assert.NotNull(Harness.Find("9/Hand8/Puker#2/Back"));
			Harness.Click("PukerList/Puker(Clone)#2");
			for (int k = 1; k <= 8; k++)
			{
				Assert.Equal(held, List("SlavePukers/9/Hand" + k).GetPukerNumbers()[1]);
				Assert.NotNull(Harness.Find("9/Hand" + k + "/Puker#2/HeldMark"));
			}
			Harness.Click("Bottom/Deal");
			Harness.Wait(15);
			for (int k = 1; k <= 8; k++)
			{
				int[] hand = List("SlavePukers/9/Hand" + k).GetPukerNumbers();
				Assert.Equal(held, hand[1]);
				// After the draw each of the eight copies keeps the held card in place and does
				// not deal it again in its other four spots.
				Assert.DoesNotContain(held, new int[] { hand[0], hand[2], hand[3], hand[4] });
			}
		});
	}

	[Fact]
	public void MultiLevelGuideWinClimbsToFreeDealAndPaysOnLoss()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 4));
			Harness.Click("Page(Clone)/8");
			Harness.Wait(1);
			Assert.Equal("$ 1", Text("Bottom/YaZhuSelect/Text"));
			Harness.Click("6/Step/1/Button");
			Harness.Wait(3);
			// The guide deal takes 100 from the 2000 coins.
			Assert.Equal(1900, PlayerGlobalData.PlayerCoinCount);
			Harness.Click("6/Step/2/Button");
			Harness.Click("6/Step/3/Button");
			Harness.Click("6/Step/1/Button");
			Harness.Wait(5.2f);
			// The pair of aces pays 25 and deals the x2 hand free.
			Assert.Equal("JACKS OR BETTER", Text("RightTipText/Level1/type"));
			Assert.Equal("25", Text("Bottom/winText"));
			Assert.Null(Harness.Find("LevelTip/Level2"));
			Assert.NotNull(Harness.Find("X2/Puker/Face"));
			// Coins stay at 1900 while the win is shown, so payment waits for the climb to end.
			Assert.Equal(1900, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(2);
			Harness.Click("6/Step/1/Button");
			// With these X2 cards and seed 0 the round loses, which ends the climb; the 25 won so
			// far is then paid, giving 1925.
			List("PukerLists/X2").ReSetPukerNumber(new int[] { 21, 43, 65, 87, 132 });
			Random.InitState(0);
			Harness.Wait(3);
			Assert.Equal("game over", Text("TipTemp/TipPrefabas(Clone)/TipText"));
			Assert.Equal(1925, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(8);
			Assert.Null(Harness.Find("Canvas/6"));
			Assert.Equal(1, TouristGuideManager.GetTouristGuideState(6));
			Harness.Click("Tool/Home");
			Harness.Wait(1);
			// Home closes the game panel named 10 and the lobby list returns.
			Assert.Null(Harness.Find("Canvas/10"));
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
		});
	}

	[Fact]
	public void WinsAndFreeRideClimbToTopAndTotalIsPaidAtTheEnd()
	{
		Harness.Run(() =>
		{
			Open(8);
			Harness.Click("Bottom/Deal");
			Harness.Wait(2);
			PlayLevel("X1", new int[] { 111, 112, 33, 54, 76 });
			Harness.Wait(6);
			Assert.Equal("25", Text("Bottom/winText"));
			// A losing hand with a low draw of the dice rides free to the next level.
			PlayLevel("X2", new int[] { 21, 43, 65, 87, 132 });
			// Seed 35 fixes the draw that the free ride depends on; the Level3 tip then disappears
			// as the climb moves up.
			Random.InitState(35);
			Harness.Wait(6);
			Assert.Equal("FREE RIDE", Text("RightTipText/Level2/type"));
			Assert.Null(Harness.Find("LevelTip/Level3"));
			PlayLevel("X4", new int[] { 21, 22, 51, 52, 134 });
			Harness.Wait(6);
			Assert.Equal("HAND TOTAL: 200", Text("LeftTipText/Level3/low"));
			// The X4 hand adds 200 to the 25 from X1, making 225, while the coins show only the
			// 100 deal charge.
			Assert.Equal("225", Text("Bottom/winText"));
			Assert.Equal(1900, PlayerGlobalData.PlayerCoinCount);
			PlayLevel("X8", new int[] { 111, 112, 33, 54, 76 });
			Harness.Wait(10);
			Assert.Equal("Big Win", Text("TipTemp/TipPrefabas(Clone)/TipText"));
			// The X8 hand uses the same cards as X1, which paid 25 there and add 200 here, eight
			// times as much; the 425 total is paid at the end on top of 1900.
			Assert.Equal("425", Text("Bottom/winText"));
			Assert.Equal(1900 + 425, PlayerGlobalData.PlayerCoinCount);
		});
	}
}
