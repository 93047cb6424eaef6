// Builder of the level select scene: the pack covers, the level list with its preview prefabs and pool,
// the info panel, the menus and dialogs MotherBrain_LevelSelect binds, and the shop's object.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Order matters: the dialogs and the menu bar are made before the shop builder at the end,
	/// which reads them back through mb.
	/// </summary>
	static void LevelSelect()
	{
		// With size 1, slotScale is 0.2, so the button grid spans x from -1.35 to 1.17 and each
		// box is 0.16 wide.
		CameraWithInput(1f);	// the scrollers take half the screen's height as one unit
		GameObject root = Obj("_MotherBrain_LevelSelect");
		var mb = Add<MotherBrain_LevelSelect>(root, m =>
		{
			m.upSpeed = 8f;
			m.downSpeed = -8f;
			m.scrollDrag = 10f;
			m.centerSpeed = 1.5f;
			m.iconSpacing = 0.05f;
			m.iconSpan = 2.5f;
			m.adScale = 1f;
		});
		// The pool is a top-level object, outside root.
		mb.previewObjectPoolManager = Add<GameObjectPoolManager>(Obj("PreviewObjectPool"));
		PreviewPrefabs(mb);

		mb.levelPackMenuBar = Obj("MenuBar", root);
		Add<MenuBar>(mb.levelPackMenuBar);
		Button("BackButton", mb.levelPackMenuBar, root, "OnBackButton");
		Button("RestoreButton", mb.levelPackMenuBar, root, "OnRestore");
		mb.goldSparksText = Text("GoldSparksText", mb.levelPackMenuBar);

		mb.failedToConnectToStoreDialog = Dialog("FailedToConnectToStoreDialog", root, "Could not connect to the store");
		mb.connectingToStoreDialog = Dialog("ConnectingToStoreDialog", root, "Connecting to the store...");
		// The failed dialog is made first so that the connecting dialog can be bound to it.
		Add<ConnectingToStoreDialog>(mb.connectingToStoreDialog, d => d.failedDialog = mb.failedToConnectToStoreDialog);
		mb.levelPackDialogGroup = Obj("LevelPackDialogs", root);

		mb.levelPackCoverUIGroup_Android = Obj("LevelPackCovers", root);
		mb.levelPackSelectPreviewAnchor = Obj("LevelPackSelectPreviewAnchor", mb.levelPackCoverUIGroup_Android);
		// One PinkPuff prefab serves all sixteen covers, as both their explosion and their puff.
		GameObject puff = Engine.Prefab("PinkPuff");
		Add<tk2dSprite>(puff);
		for (int pack = 0; pack < 16; pack++)
		{
			// The target is null here because the cover does not exist until Button returns; the
			// next line points it at the cover itself, so press, hold and release all go to the
			// cover's own scripts.
			GameObject cover = Button("LevelPackCover" + pack, mb.levelPackSelectPreviewAnchor, null, "OnDragEnd");
			var button = cover.GetComponent<rui_instantbutton3>();
			button.targetObject = cover;
			button.pressMessageName = "OnDragStart";
			button.holdMessageName = "OnDrag";
			button.allowInputEvenIfMovedTooFar = true;
			Add<LevelPackSelectScroller>(cover);
			// id holds this pass's pack number for the bind, which Add runs at once.
			int id = pack;
			Add<LevelPackCover>(cover, c =>
			{
				c.levelPackID = id;
				// packs 2 and 8 have only doorbuster levels
				c.startingType = (id == 2 || id == 8) ? LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER : LEVEL_TYPE.LEVEL_TYPE_NORMAL;
				c.winIcon = Sprite("WinIcon", cover).gameObject;
				c.starIcon = Sprite("StarIcon", cover).gameObject;
				c.winsText = Text("WinsText", cover);
				c.starsText = Text("StarsText", cover);
				c.buyButton = Sprite("BuyButton", cover).gameObject;
				// Each cover gets its own buy dialog under the shared dialog group; pack 0's
				// dialog has only a title.
				c.buyLevelPackDialog = BuyLevelPackDialog(id, mb.levelPackDialogGroup);
				c.explosionPrefab = puff;
				c.pinkPuffPrefab = puff;
			});
		}

		// The level list UI starts inactive, but its buttons still take their slots now, while
		// hidden.
		GameObject ui = mb.levelSelectUIGroup = Obj("LevelSelectUI", root, false);
		mb.levelSelectUpButton = Button("UpButton", ui, root, "LevelSelectUp");
		mb.levelSelectDownButton = Button("DownButton", ui, root, "LevelSelectDown");
		Button("PacksButton", ui, root, "ShowLevelPackCoverUI");
		mb.textLevelName = Text("LevelName", ui);
		mb.textHighScore = Text("HighScore", ui);
		mb.textLevelPack = Text("LevelPack", ui);
		mb.textGameTypeSurvival = Text("Survival", ui, "Survival");
		mb.textGameTypeEndurance = Text("Endurance", ui, "Endurance");
		mb.textGameTypeDoorbuster = Text("Doorbuster", ui, "Doorbuster");

		GameObject difficulty = mb.chooseDifficultyDialog = Dialog("ChooseDifficultyDialog", root, "Choose a difficulty");
		Button("EasyButton", difficulty, root, "StartEasyGame");
		Button("NormalButton", difficulty, root, "StartNormalGame");
		Button("HardButton", difficulty, root, "StartHardGame");
		Button("CancelButton", difficulty, root, "HideChooseDifficulty");

		GameObject getMore = mb.getMoreGoldSparksDialog = Dialog("GetMoreGoldSparksDialog", root, "Get more gold sparks");
		Add<GetMoreGoldSparksDialog>(getMore, g => g.purchasePriceInGoldSparksText = Text("NeededText", getMore));
		Button("CloseButton", getMore, getMore, "CloseDialog");
		GameObject thanks = mb.thanksForWatchingVideoDialog = Dialog("ThanksForWatchingVideoDialog", root, "Thanks for watching!");
		Add<ThanksForWatchingVideoDialog>(thanks);
		Button("CloseButton", thanks, thanks, "CloseDialog");

		// The shop object has no parent and starts inactive.
		GameObject shop = Obj("_Shop", null, false);
		// The shop's link back to mb is bound before ShopObjects runs, because ShopObjects reads
		// the menu bar and the get-more dialog through it, and both are set above.
		mb.motherBrain_Shop = Add<MotherBrain_Shop>(shop, s => s.motherBrain_LevelSelect = mb);
		ShopObjects(shop);	// host/Scenes/Shop.cs
	}

	/// <summary>A pack's buy dialog: its store price, a button that buys the pack's SKU and a close button (pack 0 is free: title only).</summary>
	static GameObject BuyLevelPackDialog(int pack, GameObject group)
	{
		GameObject dialog = Dialog("BuyLevelPackDialog" + pack, group, "Unlock level pack " + pack);
		// Pack 0 stops here, with no script, no SKU and no buttons.
		if (pack == 0) return dialog;
		// The SKU counts from LevelPack1: pack 1 maps to LevelPack1, and pack 5 maps to LevelPack1
		// + 4.
		Add<BuyLevelPackDialog>(dialog, d => { d.levelPackSKUEnum = PurchaseSKU.LevelPack1 + pack - 1; d.costText = Text("Cost", dialog); });
		Button("BuyButton", dialog, dialog, "BuyLevelPack");
		Button("CloseButton", dialog, dialog, "BuyLevelPackDialog_Hide");
		return dialog;
	}

	/// <summary>Per tileset (eLocked last): a pooled preview tile, a road and an open road; the frame corners and the icon.</summary>
	static void PreviewPrefabs(MotherBrain_LevelSelect mb)
	{
		// The three arrays are indexed by each name's position in this list, so index i means the
		// same tileset in all three.
		string[] tilesets = Enum.GetNames(typeof(Tileset));
		mb.previewTilePrefabs = new GameObject[tilesets.Length];
		mb.previewPathPrefabs = new GameObject[tilesets.Length];
		mb.previewOpenPathPrefabs = new GameObject[tilesets.Length];
		// One RoadPiece prefab is shared by every path and open path.
		GameObject piece = Engine.Prefab("RoadPiece");
		Add<tk2dSprite>(piece);
		for (int i = 0; i < tilesets.Length; i++)
		{
			GameObject tile = mb.previewTilePrefabs[i] = Engine.Prefab("PreviewTile_" + tilesets[i]);
			Add<tk2dSprite>(tile);
			// The tile gets a sprite and a SimplePoolObject; the path prefabs get neither.
			Add<SimplePoolObject>(tile);
			Add<CreepsPath>(mb.previewPathPrefabs[i] = Engine.Prefab("PreviewPath_" + tilesets[i]), p => p.roadPiecePrefab = piece);
			Add<CreepsOpenPath>(mb.previewOpenPathPrefabs[i] = Engine.Prefab("PreviewOpenPath_" + tilesets[i]), p => p.roadPiecePrefab = piece);
		}
		// The four frame corners and the build icon are single prefabs, not one per tileset.
		mb.corner_nw = Add<tk2dSprite>(Engine.Prefab("Corner_NW")).gameObject;
		mb.corner_ne = Add<tk2dSprite>(Engine.Prefab("Corner_NE")).gameObject;
		mb.corner_sw = Add<tk2dSprite>(Engine.Prefab("Corner_SW")).gameObject;
		mb.corner_se = Add<tk2dSprite>(Engine.Prefab("Corner_SE")).gameObject;
		mb.genericBuildIconSpritePrefab = Add<tk2dSprite>(Engine.Prefab("BuildIcon"));
	}
}
