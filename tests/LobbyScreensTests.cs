// The lobby's screens: top bar, name, head picture, settings, shop,
// earn-chips tip, rewards, rating, message boxes, more games, level up.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class LobbyScreensTests
{
	static string Text(string path)
	{
		return Harness.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void TopBarAddButtonsOpenShopOnTheirTabSetOpensSettingsHomeOnlyInGames()
	{
		Harness.Run(() =>
		{
			// Guide 31 is marked done so that it does not cover the top bar, and the lobby's top
			// bar has no Home button.
			Harness.StartGame(() => PlayerPrefs.SetInt("TouristGuideState31", 1));
			Assert.Null(Harness.Find("Dating/TopBar/Home"));
			// Each Add button opens the shop on its own tab only: Coin shows BuyCoin and Diamond
			// shows BuyDiamon.
			Harness.Click("Dating/TopBar/Coin/Add");
			Assert.NotNull(Harness.Find("BuyCoinAndDiamon/Content/BuyCoin"));
			Assert.Null(Harness.Find("BuyCoinAndDiamon/Content/BuyDiamon"));
			Harness.Click("BuyCoinAndDiamon/Content/CloseButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/BuyCoinAndDiamon"));
			Harness.Click("Dating/TopBar/Diamond/Add");
			Assert.NotNull(Harness.Find("BuyCoinAndDiamon/Content/BuyDiamon"));
			Assert.Null(Harness.Find("BuyCoinAndDiamon/Content/BuyCoin"));
			Harness.Click("BuyCoinAndDiamon/Content/CloseButton");
			Harness.Wait(1);
			Harness.Click("Dating/TopBar/Set");
			Assert.NotNull(Harness.Find("Canvas/BingoTimeSetUI"));
			Harness.Click("BingoTimeSetUI/Content/CloseButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/BingoTimeSetUI"));
			// Inside a game level the top bar does have Home, and it leads back to the Dating
			// lobby.
			Harness.Click("Page(Clone)/1");
			Harness.Wait(1);
			Harness.Click("TopBar/Home");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/Dating"));
		});
	}

	[Fact]
	public void ChangeNameKeepsOneToTenCharactersAndRefusesEmptyOrLonger()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Click("Dating/TopBar/Name/ChangeName");
			// Eleven characters bring up the too-long tip and disable Ok.
			EngineLoop.Type("PlayerChangeNameUI/Content/InputContent", "ElevenChars");
			Assert.Equal("Name is too long", Text("PlayerChangeNameUI/Content/TipText"));
			Assert.False(Harness.Find("PlayerChangeNameUI/Content/Ok").GetComponent<Button>().interactable);
			// An empty name is refused as well: clicking Ok leaves the screen open.
			EngineLoop.Type("PlayerChangeNameUI/Content/InputContent", "");
			Harness.Click("PlayerChangeNameUI/Content/Ok");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/PlayerChangeNameUI"));
			// Ten characters are accepted. The name is stored with a "VIP " prefix (14
			// characters), while the top bar shows only the first 11 followed by "...".
			EngineLoop.Type("PlayerChangeNameUI/Content/InputContent", "TenCharsOk");
			Harness.Click("PlayerChangeNameUI/Content/Ok");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/PlayerChangeNameUI"));
			Assert.Equal("VIP TenCharsOk", PlayerPrefs.GetString("PlayerNameString"));
			Assert.Equal("VIP TenChar...", Text("Dating/TopBar/Name/Name"));
		});
	}

	[Fact]
	public void HeadPicturePickIsShownStoredAndRestoredAtNextStartUploadTakesNoPhoto()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Click("TopBar/PlayerHeadPic/HeadPic");
			Harness.Wait(1);
			// Picking picture 3 closes the list and shows sprite "3" in the top bar.
			Harness.Click("PlayerHeadPicUI/Content/HeadPicList/Viewport/Content/3");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/PlayerHeadPicUI"));
			Assert.Equal("3", Harness.Find("TopBar/PlayerHeadPic/HeadPic/Image").GetComponent<Image>().overrideSprite.name);
			Harness.Click("TopBar/PlayerHeadPic/HeadPic");
			// UpLoad takes no photo. The screen stays open, and the chosen index is still "3".
			Harness.Click("PlayerHeadPicUI/Content/UpLoad");
			Harness.Wait(1);
			Assert.NotNull(Harness.Find("Canvas/PlayerHeadPicUI"));
			Assert.Equal("3", PlayerGlobalData.playerUseHeadPicIndex);
			// A new process has no picture cached yet, so the stored choice is read back.
			Harness.Restart(() => PlayerGlobalData.headPicSprite = null);
			// After the restart the sprite comes from the stored index, because the cached picture
			// was cleared.
			Assert.Equal("3", Harness.Find("TopBar/PlayerHeadPic/HeadPic/Image").GetComponent<Image>().sprite.name);
		});
	}

	[Fact]
	public void SettingsSwitchesAreKeptAndSoundObeysThem()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			// Single() requires exactly one AudioSource on the sound manager at start, and that
			// source is playing music.
			AudioSource music = SingleObject<SoundManager>.instance.GetComponents<AudioSource>().Single();
			Assert.True(music.isPlaying);
			Harness.Click("Dating/TopBar/Set");
			// Switching Music off stops it at once.
			Harness.Click("BingoTimeSetUI/Content/Music");
			Assert.False(music.isPlaying);
			Harness.Click("BingoTimeSetUI/Content/SoundEffect");
			// With sound effects off, a button click adds nothing to clipsPlayedAtPoint.
			int played = AudioSource.clipsPlayedAtPoint;
			Harness.Click("BingoTimeSetUI/Content/FeedBackButton");
			Assert.Equal(played, AudioSource.clipsPlayedAtPoint);
			// Both switches are stored as 0.
			Assert.Equal(0, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey));
			Assert.Equal(0, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey));
			// After a restart nothing plays, and the Music toggle shows off. Turning it on plays
			// the datingbackground clip.
			Harness.Restart();
			Assert.DoesNotContain(SingleObject<SoundManager>.instance.GetComponents<AudioSource>(), a => a.isPlaying);
			Harness.Click("Dating/TopBar/Set");
			Assert.False(Harness.Find("BingoTimeSetUI/Content/Music").GetComponent<Toggle>().isOn);
			Harness.Click("BingoTimeSetUI/Content/Music");
			Assert.Contains(SingleObject<SoundManager>.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "datingbackground");
		});
	}

	[Fact]
	public void ShopBuyIsUnpaidCreditsNothingAndDropsPendingRecord()
	{
		Harness.Run(() =>
		{
			// A pending purchase record is seeded, and start-up empties the list.
			Harness.StartGame(() => PlayerPrefs.SetString("IAPHelperData", "{\"purchaseId\":[\"com.cyrevan.casino888.3kcoins\"]}"));
			Assert.Equal("{\"purchaseId\":[]}", PlayerPrefs.GetString("IAPHelperData"));
			Harness.Click("Dating/TopBar/Coin/Add");
			Harness.Click("BuyCoinAndDiamon/Content/SelectList/0");
			// Without a paid answer the purchase credits nothing. Coins stay at the starting 2000,
			// and no new record is left.
			Harness.Click("BuyCoinAndDiamon/Content/BuyButton");
			Harness.Wait(2);
			Assert.Equal(2000, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal("{\"purchaseId\":[]}", PlayerPrefs.GetString("IAPHelperData"));
		});
	}

	[Fact]
	public void PaidPurchasesCreditCoinsGemsAndAdRemoval()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			// Paid is set after start-up, so only the purchases made below are answered paid.
			AndroidActivity.Paid = true;
			Harness.Click("Dating/TopBar/Coin/Add");
			Harness.Click("BuyCoinAndDiamon/Content/SelectList/0");
			Harness.Click("BuyCoinAndDiamon/Content/BuyButton");
			Harness.Wait(2);
			// The first coin item adds 300000 to the 2000 start, and the top bar shows it rounded
			// to thousands as 302K.
			Assert.Equal(302000, PlayerGlobalData.PlayerCoinCount);
			Assert.Equal("302K", Text("Dating/TopBar/Coin/Count"));
			Harness.Click("BuyCoinAndDiamon/Content/CloseButton");
			Harness.Wait(1);
			Harness.Click("Dating/TopBar/Diamond/Add");
			Harness.Click("BuyCoinAndDiamon/Content/BuyButton");
			Harness.Wait(2);
			Assert.Equal(310f, PlayerGlobalData.PlayerDiamonCount);
			// Buying ad removal sets the flag to 1 and removes that item from the list.
			Harness.Click("BuyCoinAndDiamon/Content/SelectList/RemoveAds");
			Harness.Click("BuyCoinAndDiamon/Content/BuyButton");
			Harness.Wait(1);
			Assert.Equal(1, PlayerGlobalData.playerBuyRemoveAd);
			Assert.Null(Harness.Find("BuyCoinAndDiamon/Content/SelectList/RemoveAds"));
		});
	}

	[Fact]
	public void EarnTipLoadsNoVideoAndShowsAppsNothingInstalled()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Click("EarnChipsPopup/EarnButton");
			// The video part shows Loading first. After 6.5 s it shows NoVideo instead.
			Assert.NotNull(Harness.Find("EarnTip/Content/Video/Loading"));
			Assert.Null(Harness.Find("EarnTip/Content/Video/Watch"));
			Harness.Wait(6.5f);
			Assert.NotNull(Harness.Find("EarnTip/Content/Video/NoVideo"));
			Assert.Null(Harness.Find("EarnTip/Content/Video/Loading"));
			// With nothing installed, the third app entry is listed and NoInstall is hidden.
			Assert.NotNull(Harness.Find("EarnTip/Content/App/Grid/3"));
			Assert.Null(Harness.Find("EarnTip/Content/App/NoInstall"));
			// Opening an app's page and closing the tip pays nothing, so coins stay at 2000.
			Harness.Click("EarnTip/Content/App/Grid/1");
			Harness.Click("EarnTip/Content/CloseButton");
			Harness.Wait(1);
			Assert.Null(Harness.Find("EarnChipsPopup/EarnTip"));
			Assert.Equal(2000, PlayerGlobalData.PlayerCoinCount);
		});
	}

	// The store page takes focus away; the player installs the app, and the next command brings focus back.
	[Fact]
	public void EarnTipAppInstalledFromItsStorePagePaysOnReturn()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Click("EarnChipsPopup/EarnButton");
			Harness.Click("EarnTip/Content/App/Grid/2");
			// The installed-apps file is written after the store visit, and the focus event then
			// makes the game check it.
			System.IO.File.WriteAllText(Application.persistentDataPath + "/installedApps.txt", "com.cyrevan.vegasslots\n");
			EngineLoop.Focus(true);
			Harness.Wait(3);
			// The reward screen shows 1000, coins become 3000, and that app's entry leaves the
			// grid.
			Assert.Equal("1000", Text("ShowRewardCoinUI/Content/GetCount"));
			Assert.Equal(3000, PlayerGlobalData.PlayerCoinCount);
			Assert.Null(Harness.Find("EarnTip/Content/App/Grid/2"));
		});
	}

	[Fact]
	public void EarnTipAppListedWithoutAStoreVisitIsHiddenAndPaysNothing()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			// The app is listed as installed before any store visit.
			System.IO.File.WriteAllText(Application.persistentDataPath + "/installedApps.txt", "com.cyrevan.bingoarena\n");
			Harness.Click("EarnChipsPopup/EarnButton");
			Harness.Wait(3);
			// Its entry is hidden and no reward screen opens.
			Assert.Null(Harness.Find("EarnTip/Content/App/Grid/3"));
			Assert.Null(Harness.Find("Canvas/ShowRewardCoinUI"));
			Assert.Equal(2000, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void FourHourRewardShowsAmountAddsCoinsAndSureCloses()
	{
		Harness.Run(() =>
		{
			// The reference time is taken before the seed step writes its own five-hours-ago
			// value. A stored time later than this shows that the check reset it.
			long fiveHoursAgo = System.DateTime.Now.AddHours(-5).Ticks;
			Harness.StartGame(() =>
			{
				PlayerPrefs.SetInt("PlayerCurrentLevel", 2);
				PlayerPrefs.SetString("RewardManaerLastRewardTime", System.DateTime.Now.AddHours(-5).Ticks.ToString());
			}, 11f);
			// A level 2 player five hours on is shown 540. Sure is hidden at first, and 2 s later
			// the coins read 2540.
			Assert.Equal("540", Text("ShowRewardCoinUI/Content/GetCount"));
			Assert.Null(Harness.Find("ShowRewardCoinUI/Content/Sure"));
			Harness.Wait(2);
			Assert.Equal(2540, PlayerGlobalData.PlayerCoinCount);
			Assert.True(long.Parse(PlayerPrefs.GetString("RewardManaerLastRewardTime")) > fiveHoursAgo);
			Harness.Click("ShowRewardCoinUI/Content/Sure");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/ShowRewardCoinUI"));
		});
	}

	[Fact]
	public void FourHourRewardFirstCheckOnlyStoresTimeAndPaysNothing()
	{
		Harness.Run(() =>
		{
			// A new player with no stored time gets the time stored after 21 s, but no reward
			// screen and no coins.
			Harness.StartGame(seconds: 21f);
			Assert.True(PlayerPrefs.HasKey("RewardManaerLastRewardTime"));
			Assert.Null(Harness.Find("Canvas/ShowRewardCoinUI"));
			Assert.Equal(2000, PlayerGlobalData.PlayerCoinCount);
		});
	}

	[Fact]
	public void RatePromptNeedsLevelThreeSixHoursAndNoAnswer()
	{
		Harness.Run(() =>
		{
			// Level 3 alone does not bring up the prompt; the install time must also be more than
			// six hours back.
			Harness.StartGame(() => PlayerPrefs.SetInt("PlayerCurrentLevel", 3));
			Assert.Null(Harness.Find("Canvas/GameRateUI"));
			Harness.Restart(() => PlayerPrefs.SetString("playerInstallAppTime", System.DateTime.Now.AddHours(-7).Ticks.ToString()));
			Assert.NotNull(Harness.Find("Canvas/GameRateUI"));
			// No stores state 2, and the next start shows no prompt.
			Harness.Click("GameRateUI/Content/No");
			Harness.Wait(1);
			Assert.Equal(2, PlayerGlobalData.gameRateState);
			Harness.Restart();
			Assert.Null(Harness.Find("Canvas/GameRateUI"));
			// A level 2 player is not prompted even with the state reset to 0.
			Harness.Restart(() => { PlayerPrefs.SetInt("PlayerGameRateState", 0); PlayerPrefs.SetInt("PlayerCurrentLevel", 2); });
			Assert.Null(Harness.Find("Canvas/GameRateUI"));
		});
	}

	[Fact]
	public void RateStarsFillUpToTappedOneAndButtonsStoreTheirState()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(() =>
			{
				PlayerPrefs.SetInt("PlayerCurrentLevel", 3);
				PlayerPrefs.SetString("playerInstallAppTime", System.DateTime.Now.AddHours(-7).Ticks.ToString());
			});
			// Tapping star 4 makes it white and leaves star 5 fully transparent.
			Harness.Click("GameRateUI/Content/StartList/4");
			Assert.Equal(Color.white, Harness.Find("StartList/4").GetComponent<Image>().color);
			Assert.Equal(0f, Harness.Find("StartList/5").GetComponent<Image>().color.a);
			// Submit closes the prompt and stores state 1.
			Harness.Click("GameRateUI/Content/Submit");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/GameRateUI"));
			Assert.Equal(1, PlayerGlobalData.gameRateState);
			Harness.Restart(() => PlayerPrefs.SetInt("PlayerGameRateState", 0));
			// Later stores state 3 and the level it was pressed at, here 3.
			Harness.Click("GameRateUI/Content/Later");
			Harness.Wait(1);
			Assert.Equal(3, PlayerGlobalData.gameRateState);
			Assert.Equal(3, PlayerGlobalData.gameRateLastLevel);
		});
	}

	[Fact]
	public void MessageBoxesAskYesNoOrNoticeOkAndAnswerTheCallback()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			bool? answer = null;
			// A query box has Yes and No but no Ok, and No answers the callback with false.
			MessageBoxCtrl.OpenQueryBox(MessageBoxType.SlotQuit, "Quit", "You will lose 3/10 maps", b => answer = b);
			EngineLoop.Frame();
			Assert.Equal("You will lose 3/10 maps", Text("MessageBoxSlotQuit/Content/Content"));
			Assert.Null(Harness.Find("MessageBoxSlotQuit/Content/Ok"));
			Harness.Click("MessageBoxSlotQuit/Content/No");
			Harness.Wait(1);
			Assert.False(answer);
			Assert.Null(Harness.Find("Canvas/MessageBoxSlotQuit"));
			// A message box has Ok but no Yes, and Ok answers the callback with true.
			MessageBoxCtrl.OpenMessageBox(MessageBoxType.BingoTip, "Tip", "Rules", b => answer = b);
			EngineLoop.Frame();
			Assert.Null(Harness.Find("MessageBoxBingoTip/Content/Yes"));
			Harness.Click("MessageBoxBingoTip/Content/Ok");
			Harness.Wait(1);
			Assert.True(answer);
			Assert.Null(Harness.Find("Canvas/MessageBoxBingoTip"));
		});
	}

	[Fact]
	public void MoreGamesListsEightIconsAndCloses()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			Harness.Click("LevelList/Sale");
			Harness.Wait(1);
			Transform icons = Harness.Find("VideoPukerMoreGames/Content/IconList/Viewport/Content").transform;
			// The list has at least nine children, eight of them active, and child 8 shows icon8.
			Assert.Equal(8, Enumerable.Range(0, icons.childCount).Count(i => icons.GetChild(i).gameObject.activeSelf));
			Assert.Equal("icon8", icons.GetChild(8).GetComponent<Image>().overrideSprite.name);
			Harness.Click("VideoPukerMoreGames/Content/Close");
			Harness.Wait(1);
			Assert.Null(Harness.Find("Canvas/VideoPukerMoreGames"));
		});
	}

	[Fact]
	public void XpThresholdsPerLevelAndRewardGrowWithLevel()
	{
		Harness.Run(() =>
		{
			Harness.StartGame(seconds: 0f);
			// XP needed per level: 10 at level 1, 20 at 2, 100 at 3, 200 from 4 to 9, 300 from 10
			// to 19, and 500 at 20. The reward for level 3 is 250.
			int[] levels = { 1, 2, 3, 4, 9, 10, 19, 20 };
			int[] needs = { 10, 20, 100, 200, 200, 300, 300, 500 };
			for (int i = 0; i < levels.Length; i++)
			{
				PlayerGlobalData.PlayerCurrentLevel = levels[i];
				Assert.Equal(needs[i], PlayerGlobalData.levelUpNeedSpinTimes);
			}
			Assert.Equal(250, PlayerGlobalData.GetLevelUpReward(3));
		});
	}

	[Fact]
	public void EnoughXpLevelsUpShowsRewardAddsCoinsAndCloses()
	{
		Harness.Run(() =>
		{
			Harness.StartGame();
			// 9 XP is one short of the 10 that level 1 needs, so the check answers false.
			TopBarCtrl.instance.AddXp(9);
			bool? up = null;
			PriteSlotPlayerDataMannager.CheckPlayerLevelUpAndDoThing(b => up = b);
			Assert.False(up);
			// The tenth point fills the progress slider to 1.
			TopBarCtrl.instance.AddXp(1);
			Assert.Equal(1f, Harness.Find("Dating/TopBar/PlayerLevel/Progress").GetComponent<Slider>().value);
			PriteSlotPlayerDataMannager.CheckPlayerLevelUpAndDoThing(b => up = b);
			Harness.Wait(1);
			// The level-up screen shows level 2, and the XP count is already back to 0.
			Assert.Equal("2", Text("BingoTimePayerUpLevel/PlayerLevel"));
			Assert.Equal(0, PlayerGlobalData.PlayerXpNumber);
			Harness.Wait(2);
			// 2 s later the reward has been added: 2000 + 200.
			Assert.Equal(2200, PlayerGlobalData.PlayerCoinCount);
			Harness.Wait(1.5f);
			// After 1.5 s more the screen closes, the callback answers true, and the top bar shows
			// Lv.2.
			Assert.Null(Harness.Find("Canvas/BingoTimePayerUpLevel"));
			Assert.True(up);
			Assert.Equal("Lv.2", Text("Dating/TopBar/Name/Vip"));
		});
	}
}
