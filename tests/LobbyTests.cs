// The start, the lobby and quitting, and the rules they rest on.
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void StartOpensLobbyWithEarnChipsAndTopBar()
	{
		Harness.Run(() =>
		{
			// With no setup action the lobby opens at once: level list and earn-chips popup
			// present, loading screen gone, and the top bar showing 2K coins, 10 diamonds and VIP
			// Lv.1.
			Harness.StartGame();
			Assert.NotNull(Harness.Find("Canvas/Dating/LevelList"));
			Assert.NotNull(Harness.Find("Canvas/EarnChipsPopup/EarnButton"));
			Assert.Null(Harness.Find("Canvas/LoadingUI"));
			Assert.Equal("2K", Harness.Find("Dating/TopBar/Coin/Count").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("10", Harness.Find("Dating/TopBar/Diamond/Count").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Lv.1", Harness.Find("Dating/TopBar/Name/Vip").GetComponent<UnityEngine.UI.Text>().text);
		});
	}

	[Fact]
	public void LevelButtonsShowLockAndLockedLevelStaysClosed()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			// At the default player level card 2 has no lock and card 3 has one; tapping the
			// locked card and waiting a second leaves both the lobby and the popup open.
			Assert.Null(Harness.Find("Page(Clone)/2/Lock"));
			Assert.NotNull(Harness.Find("Page(Clone)/3/Lock"));
			Harness.Click("Page(Clone)/3");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/Dating"));
			Assert.NotNull(Harness.Find("Canvas/EarnChipsPopup"));
		});
	}

	[Fact]
	public void UnlockedLevelClosesLobbyAndOpensItsGame()
	{
		Harness.Run(() =>
		{
			// The setup action runs before the start, so level 4 is already saved; that unlocks
			// through card 8, and card 6 then replaces the lobby with video poker at level 6.
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 4));
			Assert.Null(Harness.Find("Page(Clone)/8/Lock"));
			Harness.Click("Page(Clone)/6");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/Dating"));
			Assert.Null(Harness.Find("Canvas/EarnChipsPopup"));
			Assert.Equal(6, PlayerGlobalData.gameNowPlayLevel);
			Assert.Equal(GamePalyType.VideoPuker, GameTypeMannager.gamePlayType);
		});
	}

	[Fact]
	public void EscapeOpensQuitNoClosesYesQuits()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Key(KeyCode.Escape);
			Assert.NotNull(Harness.Find("Canvas/QuitUI"));
			// No is given a second to close the dialog, while Yes is checked with no wait because
			// the quit request is already set after the click.
			Harness.Click("QuitUI/Content/No");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/QuitUI"));
			Assert.False(EngineLoop.QuitRequested);
			Harness.Key(KeyCode.Escape);
			Harness.Click("QuitUI/Content/Yes");
			Assert.True(EngineLoop.QuitRequested);
		});
	}
}
