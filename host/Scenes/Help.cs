// Builder of the help menu: the help pages (the last two are the player's stats and customer support),
// next / previous / back buttons, the support code text input and the code redeemed / error dialogs.
using UnityEngine;

public static partial class Scenes
{
	static void HelpMenu()
	{
		// Comes first because CameraWithInput resets the button slot counter and scale, and every
		// Button below takes its slot from that reset.
		Camera camera = CameraWithInput();
		GameObject root = Obj("_MotherBrain_Help");
		// The help script keeps the camera just made.
		var help = Add<MotherBrain_Help>(root, h => h.mainCamera = camera);
		// These three send their messages to root, where MotherBrain_Help is.
		Button("NextButton", root, root, "HelpNext");
		Button("PrevButton", root, root, "HelpPrev");
		Button("BackButton", root, root, "OpenMainMenu");

		GameObject howTo = Obj("HowToPlayPage", root);
		Text("Title", howTo, "How to Play");
		GameObject towers = Obj("TowersPage", root);
		Text("Title", towers, "Towers");

		GameObject stats = Obj("StatsPage", root);
		Add<HelpStats>(stats, s =>
		{
			s.goldStarsText = Text("GoldStars", stats);
			s.creepsDefeatedText = Text("CreepsDefeated", stats);
			s.bossesDefeatedText = Text("BossesDefeated", stats);
			s.terrainDestroyedText = Text("TerrainDestroyed", stats);
			s.towersBuiltText = Text("TowersBuilt", stats);
			s.towersSoldText = Text("TowersSold", stats);
			s.towersUpgradedText = Text("TowersUpgraded", stats);
			s.sparksCollectedText = Text("SparksCollected", stats);
		});

		GameObject support = Obj("SupportPage", root);
		var helpSupport = Add<HelpSupport>(support, s =>
		{
			s.supportCodeTextInput = Add<tk2dUITextInput>(Obj("SupportCodeInput", support));
			// Both dialogs hang from root, not from the support page, and start hidden as Dialog
			// makes them.
			s.codeRedeemedDialog = Dialog("CodeRedeemedDialog", root, "Code Redeemed");
			s.codeErrorDialog = Dialog("CodeErrorDialog", root, "Invalid Code");
		});
		Button("EmailSupportButton", support, support, "EmailSupport");
		Button("RedeemButton", support, support, "RedeemSupportCode");
		// Add runs the bind before it returns, so the dialog fields are already set here.
		GameObject redeemed = helpSupport.codeRedeemedDialog;
		Add<SupportCodeRedeemed>(redeemed, r => r.rewardText = Text("RewardText", redeemed));
		Button("CloseButton", redeemed, redeemed, "Close");
		// The error dialog gets the same script but no reward text.
		Add<SupportCodeRedeemed>(helpSupport.codeErrorDialog);
		Button("CloseButton", helpSupport.codeErrorDialog, helpSupport.codeErrorDialog, "Close");

		// The pages go in as an array in this order, with stats and support last, as the header
		// states.
		help.helpScreens = new GameObject[] { howTo, towers, stats, support };
	}
}
