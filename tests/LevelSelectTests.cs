// Level data and the level select screen, from the main menu's Play on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : TestGame
{
	/// <summary>
	/// The pack's index is appended to this path to name one cover, for example Covers + 3.
	/// </summary>
	const string Covers = "_MotherBrain_LevelSelect/LevelPackCovers/LevelPackSelectPreviewAnchor/LevelPackCover";
	const string UI = "_MotherBrain_LevelSelect/LevelSelectUI/";

	static AndroidInAppPurchaseManager Store { get { return SA_Singleton<AndroidInAppPurchaseManager>.instance; } }

	// A fresh start, then the save set up, then Play on the main menu.
	MotherBrain_LevelSelect Start(Action save = null)
	{
		Boot();
		// The save is set up after Boot and before Play, so the level select reads it when it
		// opens.
		save?.Invoke();
		GameHost.Tap("_MotherBrain_MainMenu/PlayButton");
		GameHost.Step();
		return GlobalData._motherBrainLevelSelect;
	}

	MotherBrain_LevelSelect OpenPack(int pack, Action save = null)
	{
		MotherBrain_LevelSelect mb = Start(save);
		GameHost.Tap(Covers + pack);
		return mb;
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<tk2dTextMesh>().text; }

	/// <summary>
	/// Enumerating a Transform yields only its direct children, so grandchildren are not counted.
	/// </summary>
	static int Count(Transform t, Func<Transform, bool> match) { return t.Cast<Transform>().Count(match); }

	static int Sprites(Transform t, string sprite)
	{
		// Counts the direct children whose sprite is the one with the given name.
		return Count(t, c => c.GetComponent<tk2dSprite>() is tk2dSprite s && s.spriteId == s.GetSpriteIdByName(sprite));
	}

	[Fact]
	public void PackCoversShowWinsAndGoldStarsAndLockedPacksTheirBuyButton()
	{
		Start(() =>
		{
			// Pack 0's cover gets its wins and stars counts from these two levels' saved badge
			// flags.
			Creeps1FileIO.SetBadgeFlagsForLevel(0, 128 | 64 | 128 << 10);
			Creeps1FileIO.SetBadgeFlagsForLevel(24, 128u << 20);
		});
		Assert.Equal("3/90", Text(Covers + "0/WinsText"));
		Assert.Equal("1/90", Text(Covers + "0/StarsText"));
		// Pack 0 has no buy button, while pack 1 does.
		Assert.Null(GameObject.Find(Covers + "0/BuyButton"));
		Assert.NotNull(GameObject.Find(Covers + "1/BuyButton"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TappingACoverShowsItsLevelPreviewsOrItsBuyDialog()
	{
		// Buying pack 14 in the save lets the test open it later in the test.
		MotherBrain_LevelSelect mb = OpenPack(0, () => BuyPaid(PurchaseSKU.LevelPack14));
		Transform list = mb.levelSelectPreviewAnchor.transform;
		// Pack 0 has 12 levels, and each level gets one preview.
		Assert.Equal(12, list.childCount);
		Transform first = list.GetChild(0);
		// 96 tiles, 4 doodads, door and bed
		Assert.Equal(102, Count(first, c => c.name == "PreviewTile_eGraveyard(Clone)"));
		// the second, still locked: the open field's 96 tiles, 7 doodads and plates, door and bed
		Assert.Equal(105, Count(list.GetChild(1), c => c.name == "PreviewTile_eLocked(Clone)"));
		Assert.Equal(2, list.GetChild(1).GetComponentsInChildren<CreepsOpenPath>().Length);
		Assert.Equal(1, Sprites(first, "mp_doodad_large1"));
		Assert.Equal(1, Sprites(first, "mp_door"));
		Assert.Equal(1, Sprites(first, "mp_bed"));
		// The first preview's road runs from the door (0,2) to the bed (8,2), which is 9 tiles.
		Assert.Equal(9, first.GetComponentInChildren<CreepsPath>().roadTiles.Count);

		GameHost.Tap(UI + "PacksButton");
		GameHost.Tap(Covers + "1");
		// Tapping a locked pack's cover opens its buy dialog and initialises the payment manager.
		Assert.NotNull(GameObject.Find("_MotherBrain_LevelSelect/LevelPackDialogs/BuyLevelPackDialog1"));
		Assert.True(GPaymentManager.isInited);

		GameHost.Tap(Covers + "14");
		// the pirates' open field: a road stub out of the door, another into the bed
		CreepsOpenPath road = mb.levelSelectPreviewAnchor.transform.GetChild(0).GetComponentInChildren<CreepsOpenPath>();
		Assert.Equal(2, road.roadTiles.Count);
		Assert.Equal(2, road.end_x);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALockedPacksDialogShowsItsPriceAndUnlocksThePackOnlyWhenPaid()
	{
		// The product is added to the store inventory before Boot, so the dialog can show its
		// price. The Step after opening the pack lets the price reach the Cost text.
		Store.inventory.products.Add(new GoogleProductTemplate { SKU = GPaymentManager.purchaseSKUNames[(int)PurchaseSKU.LevelPack3], price = "$0.99" });
		MotherBrain_LevelSelect mb = OpenPack(3);
		const string dialog = "_MotherBrain_LevelSelect/LevelPackDialogs/BuyLevelPackDialog3";
		GameHost.Step();
		Assert.Equal("$0.99", Text(dialog + "/Cost"));
		GameHost.Tap(dialog + "/CloseButton");
		// Closing the dialog removes its object.
		Assert.Null(GameObject.Find(dialog));

		GameHost.Tap(Covers + "3");
		GameHost.Tap(dialog + "/BuyButton");	// the stand-in's purchase comes back unpaid
		Assert.Null(GameObject.Find(dialog));
		// An unpaid purchase closes the dialog and leaves the pack locked. Tapping the cover again
		// brings the dialog back.
		Assert.False(Creeps1FileIO.IsLevelPackUnlocked(3));
		GameHost.Tap(Covers + "3");
		Assert.NotNull(GameObject.Find(dialog));

		AndroidInAppPurchaseManager.testPaid = true;
		GameHost.Tap(dialog + "/BuyButton");
		// A paid purchase unlocks the pack at once. The cover swaps its buy button for the wins
		// text only a few seconds later, hence the wait.
		Assert.True(Creeps1FileIO.IsLevelPackUnlocked(3));
		GameHost.Wait(3f);
		Assert.Null(GameObject.Find(Covers + "3/BuyButton"));
		Assert.NotNull(GameObject.Find(Covers + "3/WinsText"));
		GameHost.Tap(Covers + "3");
		// Once the pack is unlocked, tapping its cover opens the level select UI instead of a
		// dialog.
		Assert.True(mb.levelSelectUIGroup.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DragFlickAndSettleMoveTheListAndTheInfoPanelFollows()
	{
		MotherBrain_LevelSelect mb = OpenPack(0, () =>
		{
			Creeps1FileIO.SetHighScoreForLevel(4, 1234);
			Creeps1FileIO.SetBadgeFlagsForLevel(4, 1 | 128);
		});
		Transform list = mb.levelSelectPreviewAnchor.transform;
		// Drags start at the screen centre (480, 320). One unit of drag is 320 pixels.
		Vector3 center = new Vector3(480, 320, 0), unit = new Vector3(320, 0, 0);
		Input.SetMouse(center, true);
		GameHost.Step();
		Input.SetMouse(center + unit, true);
		GameHost.Step();
		// Dragging right past the first level holds the list at maxOffset.
		Assert.Equal(mb.maxOffset, list.position.x, 3);
		// still for two frames, so no flick: the list settles on level 2 (-3.4 is nearest -3.5)
		Input.SetMouse(center - unit * 3.4f, true);
		GameHost.Wait(0.1f);
		Input.SetMouse(center - unit * 3.4f, false);
		GameHost.Wait(2);
		// Levels sit 1.75 apart, and level i rests at x = −1.75 × i, so −3.5 is level 2. The info
		// panel then shows the level that was saved with score 1234.
		Assert.Equal(-3.5f, list.position.x, 3);
		Assert.Equal("\"classic_4\": 10 Waves", mb.textLevelName.text);
		Assert.Equal("Best Score: 1234", mb.textHighScore.text);
		Assert.True(mb.textGameTypeSurvival.gameObject.activeSelf);
		Assert.Equal(15, GameObject.Find(UI + "AvailableDefensesGroup").transform.childCount);
		Assert.Equal(1, GameObject.Find(UI + "BadgeGroup_Easy/Badges_Left").transform.childCount);
		Assert.Equal(1, GameObject.Find(UI + "BadgeGroup_Easy/Badges_Right").transform.childCount);

		for (int i = 0; i < 4; i++)
		{
			// The pointer moves left 0.3 units per frame for four frames. It is held down for the
			// first three and released on the fourth, so the list keeps moving after the release.
			Input.SetMouse(center - unit * (i * 0.3f), i < 3);
			GameHost.Step();
		}
		float released = list.position.x;
		GameHost.Step();
		Assert.True(list.position.x < released - 0.1f);
		GameHost.Wait(6);
		int shown = list.GetComponent<LevelSelectAnchor>().currentDisplayIndex;
		Assert.True(shown > 3);
		// After the flick the list comes to rest exactly on a level's slot. The panel names the
		// level found through _survivalLevelIDs at that index.
		Assert.Equal(-1.75f * shown, list.position.x, 3);
		Assert.Equal("\"" + GlobalData.levelDefs[GlobalData._survivalLevelIDs[shown]].name + "\": 10 Waves", mb.textLevelName.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UpAndDownSwitchBetweenThePacksModesAndHideWithOnlyOne()
	{
		MotherBrain_LevelSelect mb = OpenPack(0, () => BuyPaid(PurchaseSKU.LevelPack2));
		// Up switches pack 0 to endless mode, and then the level name shows no wave count. The
		// 1.5-second waits let each switch finish.
		GameHost.Tap(UI + "UpButton");
		GameHost.Wait(1.5f);
		Assert.Equal(LEVEL_TYPE.LEVEL_TYPE_ENDLESS, GlobalData._currentLevelType);
		Assert.Equal("\"classic_1\"", mb.textLevelName.text);
		Assert.True(mb.textGameTypeEndurance.gameObject.activeSelf);
		GameHost.Tap(UI + "DownButton");
		GameHost.Wait(1.5f);
		Assert.Equal(LEVEL_TYPE.LEVEL_TYPE_NORMAL, GlobalData._currentLevelType);
		Assert.True(mb.textGameTypeSurvival.gameObject.activeSelf);
		Assert.True(mb.levelSelectUpButton.activeSelf);

		GameHost.Tap(UI + "PacksButton");
		GameHost.Tap(Covers + "2");
		GameHost.Step();
		Assert.True(mb.textGameTypeDoorbuster.gameObject.activeSelf);
		// Pack 2 shows the doorbuster mode, and both mode arrows are hidden.
		Assert.False(mb.levelSelectUpButton.activeSelf);
		Assert.False(mb.levelSelectDownButton.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PickingAnUnlockedLevelAndADifficultyLoadsItsSceneThroughTheLoadingScreen()
	{
		MotherBrain_LevelSelect mb = OpenPack(1, () => BuyPaid(PurchaseSKU.LevelPack1));
		var loads = new List<string>();
		// The registered callbacks record the order in which the scenes load.
		Engine.RegisterScene("GameCommonScene", () => loads.Add("GameCommonScene"));
		Engine.RegisterScene("GameScene_4_JP", () => loads.Add("GameScene_4_JP"));
		Transform list = mb.levelSelectPreviewAnchor.transform;
		GameHost.Tap(list.GetChild(1).gameObject);
		// Tapping the second, locked preview does not open the difficulty dialog. Tapping the
		// first one does.
		Assert.False(mb.chooseDifficultyDialog.activeSelf);
		GameHost.Tap(list.GetChild(0).gameObject);
		Assert.True(mb.chooseDifficultyDialog.activeSelf);

		GameHost.Tap("_MotherBrain_LevelSelect/ChooseDifficultyDialog/HardButton");
		Assert.Equal(Difficulty.hard, GlobalData._currentGameDifficulty);
		Assert.Equal("LoadingScreenScene", Application.loadedLevelName);
		GameHost.Step();
		// One frame after the loading screen appears, the common scene loads and then the level's
		// own scene.
		Assert.Equal(new[] { "GameCommonScene", "GameScene_4_JP" }, loads);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackReturnsToTheMainMenu()
	{
		Start();
		GameHost.Tap("_MotherBrain_LevelSelect/MenuBar/BackButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("_MotherBrain_MainMenu"));
	}

	[Fact]
	public void ALevelSavedAndLoadedComesBackTheSame()
	{
		Boot();
		foreach (int id in new[] { 0, 311 })
		{
			GlobalData.SaveLevelFile("a.lev", GlobalData.levelDefs[id]);
			// Level id is saved, loaded into slot 30, and saved again, and the two files must
			// match byte for byte. After the loop, slot 30 holds level 311.
			GlobalData.LoadLevelFile("a.lev", 30);
			GlobalData.SaveLevelFile("b.lev", GlobalData.levelDefs[30]);
			Assert.Equal(File.ReadAllBytes(Path.Combine(dataPath, "a.lev")), File.ReadAllBytes(Path.Combine(dataPath, "b.lev")));
			Assert.Equal(GlobalData.levelDefs[id].name, GlobalData.levelDefs[30].name);
		}
		Assert.True(GlobalData.levelDefs[30].isOpenPathLevel);
		// Level 311 is an open-path level with two path segments, and its second segment has 2
		// road tiles.
		Assert.Equal(2, GlobalData.levelDefs[30].numPathSegments);
		Assert.Equal(2, GlobalData.levelDefs[30].pathSegments[1].numRoadTiles);
	}
}
