// Help pages, player stats and customer support codes, from the main menu's Help button.
using System.IO;
using UnityEngine;
using Xunit;

public class HelpTests : TestGame
{
	void OpenHelp()
	{
		Boot();
		GameHost.Tap("_MotherBrain_MainMenu/HelpButton");
		GameHost.Step();
		// Loading the help scene needs one frame after the tap.
		Assert.Equal("HelpMenuScene", Application.loadedLevelName);
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<tk2dTextMesh>().text; }

	[Fact]
	public void HelpPagesWrapAndBackReturnsToMainMenu()
	{
		OpenHelp();
		Assert.True(GameObject.Find("_MotherBrain_Help/HowToPlayPage"));
		Assert.False(GameObject.Find("_MotherBrain_Help/TowersPage"));
		// Pages are shown one at a time, and each page object exists only while it is shown.
		GameHost.Tap("_MotherBrain_Help/NextButton");
		Assert.True(GameObject.Find("_MotherBrain_Help/TowersPage"));
		Assert.False(GameObject.Find("_MotherBrain_Help/HowToPlayPage"));
		GameHost.Tap("_MotherBrain_Help/PrevButton");
		// From Towers, the first Prev returns to HowToPlay and the second wraps round to the last
		// page, Support. Next from Support wraps to HowToPlay.
		GameHost.Tap("_MotherBrain_Help/PrevButton");
		Assert.True(GameObject.Find("_MotherBrain_Help/SupportPage"));
		GameHost.Tap("_MotherBrain_Help/NextButton");
		Assert.True(GameObject.Find("_MotherBrain_Help/HowToPlayPage"));
		GameHost.Tap("_MotherBrain_Help/BackButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatsPageShowsSavedTotals()
	{
		OpenHelp();
		// The totals are saved before the stats page is opened, so the page shows them when it
		// fills in its texts.
		Creeps1FileIO.AddToCreepsKilled(120);
		Creeps1FileIO.AddToBossesKilled(3);
		Creeps1FileIO.AddToTowersBuilt(40);
		Creeps1FileIO.AddToTowerUpgrades(12);
		Creeps1FileIO.AddToTowersSold(5);
		Creeps1FileIO.AddToTerrainDestroyed(7);
		Creeps1FileIO.AddToSparksCollected(66);
		// Two flag bits are set on one level, and the page counts them as 2 gold stars.
		Creeps1FileIO.SetBadgeFlagsForLevel(1, (1 << 6) | (1 << 16));
		int levels = Creeps1FileIO.GetGrandTotalGoldStars(true);
		Assert.True(levels > 0);
		GameHost.Tap("_MotherBrain_Help/NextButton");
		// Two Nexts from HowToPlay reach the stats page, and one frame passes before its texts are
		// read.
		GameHost.Tap("_MotherBrain_Help/NextButton");
		GameHost.Step();
		const string p = "_MotherBrain_Help/StatsPage/";
		// The count on the right is three times the number given by GetGrandTotalGoldStars(true).
		Assert.Equal("2/" + levels * 3, Text(p + "GoldStars"));
		Assert.Equal("120", Text(p + "CreepsDefeated"));
		Assert.Equal("3", Text(p + "BossesDefeated"));
		Assert.Equal("40", Text(p + "TowersBuilt"));
		Assert.Equal("12", Text(p + "TowersUpgraded"));
		Assert.Equal("5", Text(p + "TowersSold"));
		Assert.Equal("7", Text(p + "TerrainDestroyed"));
		Assert.Equal("66", Text(p + "SparksCollected"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SupportIdIsKeptAndSentWithEmail()
	{
		OpenHelp();
		GameHost.Tap("_MotherBrain_Help/PrevButton");
		// The first email tap writes a support ID to supportid.txt: eight pairs of a letter from P
		// to Z and a digit, 16 characters in all.
		GameHost.Tap("_MotherBrain_Help/SupportPage/EmailSupportButton");
		string id = File.ReadAllText(Path.Combine(dataPath, "supportid.txt"));
		Assert.Matches("^([P-Z][0-9]){8}$", id);
		GameHost.Tap("_MotherBrain_Help/SupportPage/EmailSupportButton");
		// A second tap reuses the saved ID instead of making a new one.
		Assert.Equal(id, File.ReadAllText(Path.Combine(dataPath, "supportid.txt")));
		string url = Application.openedURLs[Application.openedURLs.Count - 1];
		Assert.StartsWith("mailto:", url);
		// The email text is URL-encoded in the mailto link: each space becomes %20 and a colon
		// becomes %3A.
		Assert.Contains("Game%20Version%20" + CurrentBundleVersion.version, url);
		Assert.Contains("Support%20ID%3A%20" + id, url);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWrongSupportCodeIsRefusedAndKeepsTheSupportId()
	{
		OpenHelp();
		GameHost.Tap("_MotherBrain_Help/PrevButton");
		var support = GameObject.Find("_MotherBrain_Help/SupportPage").GetComponent<HelpSupport>();
		// The typed code is refused. No gold sparks are added, and the error dialog opens.
		GameHost.TypeText("_MotherBrain_Help/SupportPage/SupportCodeInput", "C0PPPPPPPPPPPPPP");
		GameHost.Tap("_MotherBrain_Help/SupportPage/RedeemButton");
		Assert.True(support.codeErrorDialog.activeSelf);
		Assert.Equal(0, Creeps1FileIO.GetGoldSparks());
		string id = File.ReadAllText(Path.Combine(dataPath, "supportid.txt"));	// the code is checked against the support ID
		Assert.Matches("^([P-Z][0-9]){8}$", id);
		GameHost.Tap("_MotherBrain_Help/CodeErrorDialog/CloseButton");
		Assert.False(support.codeErrorDialog.activeSelf);

		// Redeeming the same text again is refused again, and the support ID stays as it was.
		GameHost.Tap("_MotherBrain_Help/SupportPage/RedeemButton");
		Assert.True(support.codeErrorDialog.activeSelf);
		Assert.Equal(id, File.ReadAllText(Path.Combine(dataPath, "supportid.txt")));
		Assert.Equal(0, Creeps1FileIO.GetGoldSparks());
		Assert.Empty(Engine.Errors);
	}
}
