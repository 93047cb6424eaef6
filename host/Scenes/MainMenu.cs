// Builders of the splash scene and the main menu.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Splash builds no camera, so the slot counter is not reset here, and it creates no buttons
	/// either.
	/// </summary>
	static void Splash()
	{
		var bar = Add<tk2dUIProgressBar>(Obj("ProgressBar"));
		// The loader is handed the bar made just above.
		Add<SplashScreen_MainMenuLoader>(Obj("SplashScreen_MainMenuLoader"), l => l.progressBar = bar);
		Add<UnityAnalyticsIntegration>(Obj("UnityAnalytics"));
		Add<CreepsGooglePlayManager>(Obj("CreepsGooglePlayManager"));
	}

	static void MainMenu()
	{
		// Resets the button slots; the camera itself is not kept.
		CameraWithInput();
		GameObject root = Obj("_MotherBrain_MainMenu");
		var menu = Add<MotherBrain_MainMenu>(root);
		Button("PlayButton", root, root, "OnStartButton");
		// Only the resume button is stored on the menu; the other buttons are reached by the
		// messages they send to root.
		menu.resumeButton = Button("ResumeButton", root, root, "ResumeGIP");
		Button("HelpButton", root, root, "OpenHelpMenu");
		GameObject sfx = Button("SFXButton", root, root, "ToggleSFX");
		// The no-smoking sign is a child of the SFX button, so it sits at that button's slot.
		menu.sfxButtonNoSmokingSprite = Sprite("NoSmokingSign", sfx).gameObject;
		Button("LeaderboardButton", root, root, "ShowGameCenterLeaderboard");
		Button("AchievementsButton", root, root, "ShowGameCenterAchievements");
		Button("CreditsButton", root, root, "ShowCredits");
		Button("SettingsButton", root, root, "ShowSettingsMenu");

		menu.creditsDialog = Dialog("CreditsDialog", root, "Credits");
		// Every dialog button here sends to root, not to its own dialog.
		Button("CloseButton", menu.creditsDialog, root, "HideCredits");
		menu.areYouSureDialog = Dialog("AreYouSureDialog", root, "A game is in progress. Start a new one?");
		Button("YesButton", menu.areYouSureDialog, root, "GoToLevelSelect");
		Button("NoButton", menu.areYouSureDialog, root, "HideAreYouSure");
		menu.whatsNewDialog = Dialog("WhatsNewDialog", root, "What's New");
		Button("CloseButton", menu.whatsNewDialog, root, "HideWhatsNew");
		menu.settingsMenuDialog = Dialog("SettingsDialog", root, "Settings");
		GameObject settings = menu.settingsMenuDialog;
		Button("CloseButton", settings, root, "HideSettingsMenu");
		Button("ZeroGoldSparks", settings, root, "ZeroGoldSparks");
		Button("CheatLockAll", settings, root, "CheatLockAll");
		Button("CheatEraseScores", settings, root, "CheatEraseScores");
		Button("UnPurchaseEverything", settings, root, "UnPurchaseEverything");
	}

	/// <summary>A dialog, hidden at first, with its title text.</summary>
	public static GameObject Dialog(string name, GameObject parent, string title)
	{
		// The dialog is made active, gets its title, and only then is deactivated, so children
		// added under it later stay hidden until it is shown.
		GameObject dialog = Obj(name, parent);
		Text("Title", dialog, title);
		dialog.SetActive(false);
		return dialog;
	}
}
