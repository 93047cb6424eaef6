// The start's typed commands reach what a player taps, drags and does with the device.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : TestGame
{
	// Runs typed lines through the start's command loop; what it prints comes back a line each.
	static string[] Typed(params string[] lines)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Program.Run(new StringReader(string.Join("\n", lines))); }
		finally { Console.SetOut(console); }
		return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
	}

	// The typed tap that reaches the shown text or tappable whose line contains what is given.
	static string TapAt(string[] shown, string what)
	{
		string line = shown.First(l => l.Contains(what));
		return line.StartsWith("tap ") ? string.Join(" ", line.Split(' ').Take(3)) : "tap " + line.Substring(line.LastIndexOf("(at ") + 4).TrimEnd(')');
	}

	[Fact]
	public void TypedTapsReachEachTileAndMenuButtonAndLeavingPausesTheGame()
	{
		Boot();
		GlobalData._alreadySeenNewbieTutorial = GlobalData.levelDefs != null;	// after the first use of the levels, which clears it
		Typed("tap _MotherBrain_MainMenu/PlayButton", "tap _MotherBrain_LevelSelect/LevelPackCovers/LevelPackSelectPreviewAnchor/LevelPackCover0",
			"tap 480 320", "tap _MotherBrain_LevelSelect/ChooseDifficultyDialog/EasyButton", "show", "wait 1");	// show while the level loads
		GameManager gm = GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
		string[] tiles = Typed("show").Where(l => l.EndsWith("GameTile(Clone)/0_TileButton")).ToArray();
		Assert.Equal(96, tiles.Distinct().Count());
		Assert.Contains("tap 280 280  _Managers/GameManager/GameTilesGroup/GameTile(Clone)/0_TileButton", tiles);	// tile (3,3)
		Assert.Contains("tap 440 120  _Managers/GameManager/GameTilesGroup/GameTile(Clone)/0_TileButton", tiles);	// tile (5,1)
		Typed("tap 280 280", "wait 0.5");
		Typed(TapAt(Typed("show"), "Price: 180"), "wait 0.5", "tap 440 120", "wait 0.5");
		Typed(TapAt(Typed("show"), "Price: 100"), "wait 0.5");
		Assert.Equal(TowerType.Blaster, gm.GetGameTile(3, 3).myTower.towerType);
		Assert.Equal(TowerType.Glue, gm.GetGameTile(5, 1).myTower.towerType);

		Typed("tap 440 120", "wait 0.5");
		Typed(TapAt(Typed("show"), "Price: 100"), "wait 0.5", "tap 280 280", "wait 0.5");
		Typed(TapAt(Typed("show"), "Price: 90"), "wait 0.5");
		Assert.Equal(2, gm.GetGameTile(5, 1).myTower.towerLevel);
		Assert.Null(gm.GetGameTile(3, 3).myTower);

		Typed("tap _Managers/GameManager/GameTilesGroup/GameTile(Clone)/Door(Clone)/DoorButton");
		Assert.NotNull(GameObject.Find("NoSmoking(Clone)"));
		Typed("leave", "back");
		Assert.True(gm.gcm.pauseMenuDialog.activeSelf);
		Assert.True(Creeps1FileIO.GetIsGameInProgress());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ADragMovesTheLevelListAsFarAsTheFingerMoved()
	{
		Boot();
		Typed("tap _MotherBrain_MainMenu/PlayButton", "tap _MotherBrain_LevelSelect/LevelPackCovers/LevelPackSelectPreviewAnchor/LevelPackCover0");
		Transform list = GlobalData._motherBrainLevelSelect.levelSelectPreviewAnchor.transform;
		float before = Camera.main.WorldToScreenPoint(list.position).x;
		Typed("drag 560 320 0 320 2", "wait 2");
		Assert.Equal(before - 560f, Camera.main.WorldToScreenPoint(list.position).x, 1);
		Assert.Equal(1, list.GetComponent<LevelSelectAnchor>().currentDisplayIndex);
	}
}
