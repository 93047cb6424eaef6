// Issue 9's jobs: editor modes, play the edited level, save, load.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : TestGame
{
	GameManager gm;

	void Start()
	{
		Boot();
		if (Resources.Load("ClassicLevels/classic_0.lev") == null)	// until the level data ships: waves without level files
		{
			try { var _ = GlobalData.levelDefs; } catch (System.NullReferenceException) { }
			GlobalData.waveDefs = new CreepType[100][];
			foreach (var m in typeof(GlobalData).GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Where(m => m.Name.StartsWith("InitWaveDefs_")))
				m.Invoke(null, null);
		}
		GlobalData._survivalLevelIDs = null;	// the editor scene opened on its own, as its makers ran it
		Application.LoadLevel("GameCommonScene");
		Application.LoadLevelAdditive("GameScene_XX_LevelEditor");
		GameHost.Wait(0.1f);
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

	[Fact]
	public void EditorModes()
	{
		Start();
		NoErrors();
		Assert.Equal(30, gm.def.levelID);
		Mode("EditorDoodadSmall1");
		Assert.Equal(EditorMode.eDoodadSmall1, gm.editorMode);
		TapTile(5, 5);
		Assert.NotNull(Tile(5, 5).myObstacle);
		Assert.Equal(DOODAD.DOODAD_SMALL1, gm.def.doodadArray[5, 5]);
		TapTile(5, 5);
		Assert.Null(Tile(5, 5).myObstacle);
		NoErrors();
	}
}
