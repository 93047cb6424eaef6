// Level editor: editor modes, play the edited level, save, load.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : TestGame
{
	GameManager gm;

	void Start()
	{
		Boot("GameScene_XX_LevelEditor");	// the editor scene opened on its own, as its makers ran it
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

	void Mode(string handler)
	{
		GameHost.Tap("HUD/EditorButton");
		GameHost.Tap("_Managers/GameManager/EditorDialog/" + handler);
		Assert.False(gm.editorDialog.activeSelf);
	}

	void TapTile(int i, int j) { GameHost.Tap(gm.GetGameTile(i, j).transform.Find("0_TileButton").gameObject); }

	GameTile Tile(int i, int j) { return gm.GetGameTile(i, j); }

	static IEnumerable<tk2dTextMesh> HPTexts() { return Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>().Where(t => t.name == "HPText"); }

	[Fact]
	public void EditorModesEditTheMapAndRecalculatePathing()
	{
		Start();
		Assert.Equal(30, gm.def.levelID);
		Mode("EditorDoodadSmall1");
		Assert.Equal(EditorMode.eDoodadSmall1, gm.editorMode);
		TapTile(5, 5);
		Assert.Equal(DOODAD.DOODAD_SMALL1, gm.def.doodadArray[5, 5]);
		TapTile(5, 5);
		Assert.True(Tile(5, 5).myObstacle == null);
		Assert.Equal(DOODAD.DOODAD_NONE, gm.def.doodadArray[5, 5]);
		Mode("EditorTowerBlaster");
		TapTile(2, 2);
		Assert.Equal(TowerType.Blaster, Tile(2, 2).myTower.towerType);

		Mode("EditorPathMode");	// classic road: the first tap sets the door, a tap next to the road's end extends it
		TapTile(3, 3);
		TapTile(4, 3);
		TapTile(5, 3);
		Assert.True(Tile(3, 3).myObstacle.GetComponent<Obstacle>().isTheDoor);
		Assert.Equal(2, Tile(3, 3).distFromDest);
		TapTile(5, 3);	// a tap on the end shortens it
		Assert.Equal(2, gm.def.numRoadTiles);
		Assert.Equal(1, Tile(3, 3).distFromDest);
		Assert.Single(Object.FindObjectsOfType(typeof(FancyBed)));
		Assert.Single(HPTexts());
		Mode("ToggleShowPathDebug");
		Assert.True(Tile(3, 3).myDistanceText.gameObject.activeSelf);
		Mode("ToggleShowPathDebug");
		Assert.False(Tile(3, 3).myDistanceText.gameObject.activeSelf);
		Mode("EditorPathMode");
		TapTile(4, 3);
		TapTile(3, 3);	// beside the door, the door's own tile takes the tap and removes it
		Assert.Equal(0, gm.def.numRoadTiles);
		Assert.True(Tile(3, 3).myObstacle == null);
		TapTile(3, 3);	// and the door can be placed again
		TapTile(4, 3);

		Mode("EditorOpenPathDoorMode");
		TapTile(0, 6);
		Assert.Equal(-1, Tile(0, 6).distFromDest);
		Mode("EditorOpenPathBedMode");
		TapTile(11, 6);
		Assert.Equal(11, Tile(0, 6).distFromDest);
		Assert.Equal(Tile(11, 6).transform.position.x, Assert.Single(HPTexts()).transform.position.x);
		Mode("EditorOpenPathRoadMode");
		TapTile(6, 0);
		TapTile(7, 0);
		Assert.True(Tile(7, 0).myRoadTile);
		TapTile(7, 0);
		Assert.True(Tile(7, 0).myRoadTile == null);
		Assert.True(Tile(6, 0).myRoadTile);
		NoErrors();
	}

	[Fact]
	public void UnpausingPlaysTheEditedLevel()
	{
		Start();
		Mode("EditorPathMode");
		for (int i = 2; i < 10; i++) TapTile(i, 3);
		GameHost.Wait(7f);
		Assert.Empty(gm.activeCreeps);	// the editor starts paused
		GameHost.Tap("HUD/PlayButton");
		Assert.Equal(EditorMode.ePlayGame, gm.editorMode);
		GameHost.Wait(7f);
		Assert.Equal(Tile(2, 3).transform.position.y, gm.activeCreeps[0].transform.position.y);
		GameHost.Wait(30f);
		Assert.Equal("0", gm.myFancyBed.myHPText.text);
		Assert.Equal("Game Over!", Find("_GameCommonManager/GameOverSummary/WinOrLose").GetComponent<tk2dTextMesh>().text);
		NoErrors();
	}

	[Fact]
	public void SaveWritesTheTypedNameToTheDataFolder()
	{
		Start();
		Mode("EditorDoodadLarge1");
		TapTile(4, 4);
		GameHost.Tap("HUD/EditorButton");
		GUI.QueueText("castle.lev");
		GameHost.Step();
		GameHost.Gui("Save");
		GlobalData.LoadLevelFile("castle.lev", 30);
		Assert.Equal(DOODAD.DOODAD_BIG1, GlobalData.levelDefs[30].doodadArray[4, 4]);
		NoErrors();
	}

	[Fact]
	public void LoadRestartsWithTheChosenFile()
	{
		Start();
		LevelDef def = GlobalData.levelDefs[30];
		GlobalData.SaveLevelFile("a.lev", def);
		def.name = "Chosen";
		def.doodadArray[1, 1] = DOODAD.DOODAD_SMALL2;
		def.preplacedTowerArray[2, 2] = TOWER_TYPE.TOWER_TYPE_POTOGOLD;	// a pot o' gold, as a loaded level holds it
		GlobalData.SaveLevelFile("b.lev", def);
		Start();
		GameHost.Tap("HUD/EditorButton");
		GameHost.Gui(GUI.drawn[2].Key);	// the file list's button opens the list
		GameHost.Gui("b.lev");
		GameHost.Gui("Load");
		GameHost.Wait(0.2f);
		gm = Find("_Managers/GameManager").GetComponent<GameManager>();
		Assert.Equal("Chosen", gm.def.name);
		Assert.True(Tile(1, 1).myObstacle);
		Assert.Equal(TowerType.PotOGold, Tile(2, 2).myTower.towerType);
		NoErrors();
	}
}
