// Launch, main menu state, play, SFX, leaderboard and achievements, dialogs, cheats.
using UnityEngine;
using Xunit;

public class MainMenuTests : TestGame
{
	const string Menu = "_MotherBrain_MainMenu/";

	[Fact]
	public void LaunchLoadsTheMainMenuAndFollowsTheLoad()
	{
		// Launches the game from the splash scene, without Boot, so that the main menu load and
		// its progress bar can be watched.
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		Scenes.Register();
		Application.LoadLevel("SplashScene");
		GameHost.Step();
		var bar = Object.FindObjectOfType<tk2dUIProgressBar>();
		var seen = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 6; i++) { GameHost.Step(); seen.Add(bar.Value); }

		// Over six frames the bar reports 0.5 at some point and ends at 1. The loader object is
		// then gone and the main menu is up.
		Assert.Contains(0.5f, seen);
		Assert.Equal(1f, bar.Value);
		Assert.Null(Find("SplashScreen_MainMenuLoader"));
		Assert.NotNull(Find("_MotherBrain_MainMenu"));
		Assert.Contains("ImmersiveMode: enabled", log);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void MenuStateFollowsTheSave()
	{
		Boot();
		// A fresh save shows no Resume button, has sound on and shows What's New.
		Assert.Null(Find(Menu + "ResumeButton"));
		Assert.Null(Find(Menu + "SFXButton/NoSmokingSign"));
		Assert.NotNull(Find(Menu + "WhatsNewDialog"));

		Creeps1FileIO.SetIsGameInProgress(true);
		Creeps1FileIO.SetSFXEnabled(0);
		Creeps1FileIO.SetGamesWon(3);
		// After the reboot, the saved in-progress game, the SFX setting and the games-won count
		// change the menu.
		Boot();
		Assert.NotNull(Find(Menu + "ResumeButton"));
		Assert.NotNull(Find(Menu + "SFXButton/NoSmokingSign"));
		Assert.Null(Find(Menu + "WhatsNewDialog"));
		Assert.Equal(3u, Creeps1FileIO.GetGamesWon());

		// With a different last-played version saved, the reboot shows What's New again and resets
		// games won to 0.
		Creeps1FileIO.SetLastVersionPlayed("0.1");
		Boot();
		Assert.NotNull(Find(Menu + "WhatsNewDialog"));
		Assert.Equal(0u, Creeps1FileIO.GetGamesWon());
	}

	[Fact]
	public void PlayOpensLevelSelectOrAsksFirstAndHelpOpensHelp()
	{
		Boot();
		GameHost.Tap(Menu + "PlayButton");
		Assert.Equal("LevelSelectScene", Application.loadedLevelName);

		// When a game is in progress, Play asks first and stays on the main menu. No closes the
		// question.
		Creeps1FileIO.SetIsGameInProgress(true);
		Boot();
		GameHost.Tap(Menu + "PlayButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.NotNull(Find(Menu + "AreYouSureDialog"));
		GameHost.Tap(Menu + "AreYouSureDialog/NoButton");
		Assert.Null(Find(Menu + "AreYouSureDialog"));
		GameHost.Tap(Menu + "HelpButton");
		Assert.Equal("HelpMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void ToggleSfxIsSavedAndReadBack()
	{
		Boot();
		// Turning SFX off saves 0, and a reboot reads it back with the sign still shown.
		GameHost.Tap(Menu + "SFXButton");
		Assert.False(SoundManager.IsSFXEnabled());
		Assert.NotNull(Find(Menu + "SFXButton/NoSmokingSign"));
		Assert.Equal(0, Creeps1FileIO.GetSFXEnabled());

		Boot();
		Assert.False(SoundManager.IsSFXEnabled());
		Assert.NotNull(Find(Menu + "SFXButton/NoSmokingSign"));
		GameHost.Tap(Menu + "SFXButton");
		Assert.True(SoundManager.IsSFXEnabled());
		Assert.Null(Find(Menu + "SFXButton/NoSmokingSign"));
	}

	[Fact]
	public void LeaderboardAndAchievementsCheckTheConnectionFirst()
	{
		Boot();
		// With no internet, both buttons show an Internet Required popup.
		Application.internetReachability = NetworkReachability.NotReachable;
		GameHost.Tap(Menu + "LeaderboardButton");
		Assert.Equal("Internet Required", AndroidPopUp.current.title);
		AndroidPopUp.current.Answer(AndroidDialogResult.CLOSED);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GlobalData._googlePlayServicesConnectionFailed = true;
		// When the Play Services connection has failed, the Update Required dialog opens. No opens
		// nothing; Yes opens the Play Services store page and asks the app to quit.
		GameHost.Tap(Menu + "AchievementsButton");
		Assert.Equal("Update Required", AndroidDialog.current.title);
		AndroidDialog.current.Answer(AndroidDialogResult.NO);
		Assert.Empty(Application.openedURLs);
		GameHost.Tap(Menu + "LeaderboardButton");
		AndroidDialog.current.Answer(AndroidDialogResult.YES);
		Assert.Contains("details?id=com.google.android.gms", Application.openedURLs[0]);
		Assert.True(Application.quitRequested);

		GlobalData._googlePlayServicesConnectionFailed = false;
		// With the connection fine, each button opens its Play Games UI, which is checked through
		// the log.
		GameHost.Tap(Menu + "LeaderboardButton");
		GameHost.Tap(Menu + "AchievementsButton");
		Assert.Contains("GooglePlayManager: show leaderboards UI", log);
		Assert.Contains("GooglePlayManager: show achievements UI", log);
	}

	[Fact]
	public void DialogsOpenAndClose()
	{
		Boot();
		// What's New is open on a fresh save, so it is closed before the other dialogs are tried.
		GameHost.Tap(Menu + "WhatsNewDialog/CloseButton");
		Assert.Null(Find(Menu + "WhatsNewDialog"));
		foreach (string name in new[] { "Credits", "Settings" })
		{
			// Each button and its dialog share the name stem, for example CreditsButton and
			// CreditsDialog.
			GameHost.Tap(Menu + name + "Button");
			Assert.NotNull(Find(Menu + name + "Dialog/Title"));
			GameHost.Tap(Menu + name + "Dialog/CloseButton");
			Assert.Null(Find(Menu + name + "Dialog"));
		}
	}

	[Fact]
	public void SettingsCheatsChangeTheSavedDataAndNoneGivesWhatIsPaidFor()
	{
		Boot();
		Creeps1FileIO.SetHighScoreForLevel(3, 500);
		BuyPaid(PurchaseSKU.CookiePack1);
		BuyPaid(PurchaseSKU.CookieGrabber);
		BuyPaid(PurchaseSKU.LevelPack5);
		GameHost.Tap(Menu + "SettingsButton");
		const string settings = Menu + "SettingsDialog/";
		// The cheats that would grant sparks or unlock everything are not in the dialog.
		Assert.Null(Find(settings + "CheatGoldSparks"));
		Assert.Null(Find(settings + "CheatUnlockAll"));

		// The 50 gold sparks come from the CookiePack1 bought above.
		Assert.Equal(50, Creeps1FileIO.GetGoldSparks());
		GameHost.Tap(settings + "ZeroGoldSparks");
		Assert.Equal(0, Creeps1FileIO.GetGoldSparks());
		Assert.True(Creeps1FileIO.IsLevelPackUnlocked(5));
		GameHost.Tap(settings + "CheatLockAll");
		// Locking everything relocks the bought pack 5 but leaves pack 0 unlocked.
		Assert.False(Creeps1FileIO.IsLevelPackUnlocked(5));
		Assert.True(Creeps1FileIO.IsLevelPackUnlocked(0));
		GameHost.Tap(settings + "CheatEraseScores");
		Assert.Equal(0, Creeps1FileIO.GetHighScoreForLevel(3));
		Assert.True(Creeps1FileIO.GetUpgradeOwned(PermUpgradeType.CookieGrabber));
		GameHost.Tap(settings + "UnPurchaseEverything");
		// The CookieGrabber upgrade survives the erase-scores cheat and is removed only by
		// UnPurchaseEverything.
		Assert.False(Creeps1FileIO.GetUpgradeOwned(PermUpgradeType.CookieGrabber));
	}
}
