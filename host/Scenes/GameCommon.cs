// Builder of GameCommonScene: the game common manager with its spark prefabs and pool, the gold spark
// text, the tutorials and the game's dialogs (pause, restart, game over summary, bonus and news).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds every object under one root named _GameCommonManager and stores each on a
	/// GameCommonManager field. GameDialogs later finds that root by name and reads newsPanelObj
	/// from it, so both the name and the newsPanelObj assignment below must stay.
	/// </summary>
	static void GameCommon()
	{
		nextSlot = 0;	// whichever scene came before: the game scene's buttons start at 60
		slotScale = 0.2f;	// the game's camera shows one unit up from its centre, so the dialogs' buttons lie on the screen
		GameObject root = Obj("_GameCommonManager");
		var gcm = Add<GameCommonManager>(root);
		gcm.poolManager = Add<GameObjectPoolManager>(Obj("PoolManager", root));
		// Giant sparks carry value 5 and plain ones 1; the flag marks the gold kinds.
		gcm.sparkPrefab = SparkPrefab("Spark", false, 1);
		gcm.giantSparkPrefab = SparkPrefab("GiantSpark", false, 5);
		gcm.goldSparkPrefab = SparkPrefab("GoldSpark", true, 1);
		gcm.giantGoldSparkPrefab = SparkPrefab("GiantGoldSpark", true, 5);
		gcm.goldSparkFloaterPrefab = FloaterPrefab("GoldSparkFloater");
		gcm.goldSparkText = Text("GoldSparkText", root);

		GameObject newbie = Obj("NewbieTutorial", root);
		var tutorial = Add<NewbieTutorial>(newbie);
		var panels = new GameObject[10];
		// Index i is zero-based, so i = 0 makes panel Newbie1 with the tap message OnTap_Newbie1,
		// and i = 9 makes Newbie10.
		for (int i = 0; i < 10; i++)
		{
			panels[i] = Dialog("Newbie" + (i + 1), newbie, "Tutorial " + (i + 1));
			if (i != 2 && i != 4 && i != 6 && i != 9)	// panels 3, 5, 7 and 10 are timed and take no tap
				Button("TapButton", panels[i], newbie, "OnTap_Newbie" + (i + 1));
		}
		// Only the first panel is switched on here, so it is the one in view once the tutorial
		// root is activated.
		panels[0].SetActive(true);
		tutorial.Newbie1 = panels[0]; tutorial.Newbie2 = panels[1]; tutorial.Newbie3 = panels[2]; tutorial.Newbie4 = panels[3];
		tutorial.Newbie5 = panels[4]; tutorial.Newbie6 = panels[5]; tutorial.Newbie7 = panels[6]; tutorial.Newbie8 = panels[7];
		tutorial.Newbie9 = panels[8]; tutorial.Newbie10 = panels[9];
		// The root goes off after its panels are built, so no tutorial panel shows until something
		// activates gcm.newbieTutorial.
		newbie.SetActive(false);
		gcm.newbieTutorial = newbie;
		gcm.doorbusterTutorial = Tutorial("DoorbusterTutorial", root, "Doorbuster");
		gcm.potOGoldTutorial = Tutorial("PotOGoldTutorial", root, "Pot O' Gold");
		gcm.piggyBankTutorial = Tutorial("PiggyBankTutorial", root, "Piggy Bank");
		gcm.batteryTutorial = Tutorial("BatteryTutorial", root, "Battery");
		gcm.ufoTutorial = Tutorial("UFOTutorial", root, "UFO");
		gcm.whirlwindTutorial = Tutorial("WhirlwindTutorial", root, "Whirlwind");
		gcm.oilTutorial = Tutorial("OilTutorial", root, "Oil");
		gcm.spiderTutorial = Tutorial("SpiderTutorial", root, "Spider");

		// The pause menu's three buttons send to the pause object itself, where PauseMenu takes
		// the messages.
		GameObject pause = Dialog("PauseMenu", root, "Paused");
		Add<PauseMenu>(pause);
		Button("ResumeButton", pause, pause, "ClosePauseMenu");
		Button("RestartButton", pause, pause, "OpenRestartConfirmationDialog");
		Button("QuitButton", pause, pause, "QuitGame");
		gcm.pauseMenuDialog = pause;
		GameObject restart = Dialog("RestartConfirmation", root, "Are you sure you want to restart?");
		Add<RestartConfirmation>(restart);
		Button("YesButton", restart, restart, "RestartLevel");
		Button("NoButton", restart, restart, "BackToPauseMenu");
		gcm.restartConfirmationDialog = restart;

		// The summary's title is empty; its win or lose text and its score values live in the
		// child texts bound below.
		GameObject summary = Dialog("GameOverSummary", root, "");
		Add<GameOverSummary>(summary, s =>
		{
			s.winOrLoseMessage = Text("WinOrLose", summary);
			s.unlockedNewLevelMessage = Text("UnlockedNewLevel", summary);
			s.baseScoreValue = Text("BaseScore", summary);
			s.cashBonusValue = Text("CashBonus", summary);
			s.waveBonusValue = Text("WaveBonus", summary);
			s.defeatAllCreeps = Text("DefeatAllCreeps", summary);
			s.defeatAllCreepsBonus = Text("DefeatAllCreepsBonus", summary);
			s.destroyAllDoodadsBonus = Text("DestroyAllDoodadsBonus", summary);
			s.perfectBonus = Text("PerfectBonus", summary);
			s.totalValue = Text("Total", summary);
			s.badge_easy = Sprite("BadgeEasy", summary).gameObject;
			s.badge_normal = Sprite("BadgeNormal", summary).gameObject;
			s.badge_hard = Sprite("BadgeHard", summary).gameObject;
			s.badge_creeps = Sprite("BadgeCreeps", summary).gameObject;
			s.badge_noSale = Sprite("BadgeNoSale", summary).gameObject;
			s.badge_obstacles = Sprite("BadgeObstacles", summary).gameObject;
			s.badge_perfect = Sprite("BadgePerfect", summary).gameObject;
			s.badge_win = Sprite("BadgeWin", summary).gameObject;
		});
		// Quit and restart go to the summary itself. The news panel below gets no button here: its
		// quit button sends to the game manager, which exists only once a game scene is built, so
		// GameDialogs adds it then.
		Button("QuitButton", summary, summary, "QuitGame");
		Button("RestartButton", summary, summary, "RestartLevel");
		Button("LeaderboardButton", summary, summary, "ShowGameCenterLeaderboard");
		gcm.gameOverSummaryDialog = summary;
		// The two bonus cookie dialogs get only a title and no button.
		gcm.winBonusCookieDialog = Dialog("WinBonusCookieDialog", root, "Bonus cookies for the win!");
		gcm.starBonusCookieDialog = Dialog("StarBonusCookieDialog", root, "Bonus cookies for the gold star!");
		GameObject news = Dialog("NewsPanel", root, "News");
		Add<AfterGameNewsPanel>(news, p => p.myMessageText = Text("Message", news));
		gcm.newsPanelObj = news;
	}

	/// <summary>A feature tutorial: its title and the close button a player taps.</summary>
	static GameObject Tutorial(string name, GameObject parent, string title)
	{
		// Each feature tutorial takes its CloseDialog message through a
		// ThanksForWatchingVideoDialog component.
		GameObject tutorial = Dialog(name, parent, title);
		Add<ThanksForWatchingVideoDialog>(tutorial);
		Button("CloseButton", tutorial, tutorial, "CloseDialog");
		return tutorial;
	}

	/// <summary>A pooled spark pickup, tapped through its own button.</summary>
	static GameObject SparkPrefab(string name, bool gold, int value)
	{
		// The spark sits on the button layer with a box collider, the two things ReachPoint needs
		// before it will raycast for it, and its button sends Collect to the spark's own
		// SparkPickup.
		GameObject spark = Engine.Prefab(name);
		spark.layer = ButtonLayer;
		Add<tk2dSprite>(spark);
		Add<BoxCollider>(spark, c => c.size = new Vector3(0.2f, 0.2f, 0.2f));
		Add<SparkPickup>(spark, s => { s.isGold = gold; s.value = value; });
		Add<rui_instantbutton3>(spark, b => { b.targetObject = spark; b.releaseMessageName = "Collect"; });
		return spark;
	}

	static GameObject FloaterPrefab(string name)
	{
		// A floater is a bare prefab whose Floater component holds its child text.
		GameObject floater = Engine.Prefab(name);
		Add<Floater>(floater, f => f.myText = Text("Text", floater));
		return floater;
	}
}
