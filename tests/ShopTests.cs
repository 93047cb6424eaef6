// Open the shop, buy with cookies, equip, in-app purchases, restore, free cookies, get more gold sparks.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : TestGame
{
	const string Shop = "_Shop/";
	/// <summary>
	/// The store manager singleton; the tests seed and inspect its purchase inventory.
	/// </summary>
	static AndroidInAppPurchaseManager Store { get { return SA_Singleton<AndroidInAppPurchaseManager>.instance; } }

	/// <summary>
	/// A fresh start, then level select and the shop. A given cookie pack is bought before going
	/// there. Offline is set before the shop opens, so it loads without store prices.
	/// </summary>
	void OpenShop(PurchaseSKU? cookies = null, bool online = true)
	{
		Boot();
		if (cookies != null) BuyPaid(cookies.Value);
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		GameHost.Tap("_MotherBrain_MainMenu/PlayButton");
		GameHost.Tap("_MotherBrain_LevelSelect/MenuBar/ShopButton");
	}

	/// <summary>
	/// For example, Item("Hats", "Hat_Party") gives
	/// "_Shop/Hats/ScrollableArea/Content/ShopItem_Hat_Party(Clone)/".
	/// </summary>
	static string Item(string tab, string item) { return Shop + tab + "/ScrollableArea/Content/ShopItem_" + item + "(Clone)/"; }

	static string TextOf(string path) { return Find(path).GetComponent<tk2dTextMesh>().text; }

	/// <summary>
	/// Counts the items placed in the area's layout container.
	/// </summary>
	static int Items(tk2dUIScrollableArea area) { return area.ContentLayoutContainer.ItemCount; }

	void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

	[Fact]
	public void ShopOpensOnCustomizeAndTabsFillOnce()
	{
		OpenShop();
		Assert.NotNull(Find(Shop + "Customize"));
		MotherBrain_Shop s = GlobalData._motherBrainLevelSelect.motherBrain_Shop;
		// Customize is the tab shown on opening, already holding its 4 items.
		Assert.Equal(4, Items(s.scrollableArea_Customize));
		// Hats and Customize are visited again; the unchanged counts afterwards show a revisited
		// tab is not filled twice.
		foreach (string tab in new[] { "Upgrades", "Cookies", "Pets", "Hats", "Customize", "Hats" })
		{
			GameHost.Tap(Shop + "Tab_" + tab);
			Assert.NotNull(Find(Shop + tab));
			// Only one tab panel exists at a time. Customize is checked against Hats, every other
			// tab against Customize.
			Assert.Null(Find(Shop + (tab == "Customize" ? "Hats" : "Customize")));
		}
		// In tab order Upgrades, Cookies (the Gems area), Pets, Hats, Customize.
		Assert.Equal(new[] { 3, 5, 9, 6, 4 }, new[] { Items(s.scrollableArea_Upgrades), Items(s.scrollableArea_Gems), Items(s.scrollableArea_Pets), Items(s.scrollableArea_Hats), Items(s.scrollableArea_Customize) });
		Assert.Null(Find(Item("Hats", "Hat_Party") + "EquippedSprite"));	// none is owned, so none is equipped
		Assert.NotNull(Find(Item("Hats", "Hat_Party") + "LockedSprite"));
		GameHost.Tap(Shop + "CloseButton");
		Assert.Null(Find("_Shop"));
		NoErrors();
	}

	[Fact]
	public void BuyingWithCookiesTakesTheCostAndEquipsOrAsksForMore()
	{
		// The fourth pack pays for exactly the two skins below, leaving 0 cookies.
		OpenShop(PurchaseSKU.CookiePack4);
		GameHost.Tap(Item("Customize", "JungleBlaster") + "ForSaleGroup/BuyButton");
		GameHost.Tap(Item("Customize", "SportsBlaster") + "ForSaleGroup/BuyButton");
		Assert.Equal(0, Creeps1FileIO.GetGoldSparks());
		Assert.Equal("0", TextOf("_MotherBrain_LevelSelect/MenuBar/GoldSparksText"));
		Assert.True(Creeps1FileIO.GetSkinOwned(CustomTowerSkin.JungleBlaster));
		// The last skin bought is the one equipped; the earlier one stays owned with an Equip
		// button.
		Assert.Equal(CustomTowerSkin.SportsBlaster, GlobalData.towerSkins[(int)TowerType.Blaster]);
		Assert.Equal("Equip", TextOf(Item("Customize", "JungleBlaster") + "EquipGroup/EquipButton/Label"));
		Assert.Equal("Unequip", TextOf(Item("Customize", "SportsBlaster") + "EquipGroup/EquipButton/Label"));
		Assert.Null(Find(Item("Customize", "SportsBlaster") + "ForSaleGroup"));

		GameHost.Tap(Shop + "Tab_Pets");
		GameHost.Tap(Item("Pets", "Dog_BlackRed") + "ForSaleGroup/BuyButton");
		Assert.False(Creeps1FileIO.GetPetOwned(PetType.Dog_BlackRed));
		Assert.Equal(0, Creeps1FileIO.GetGoldSparks());
		// With 0 cookies, the dog's dialog asks for its whole price of 400.
		Assert.Equal("You need 400\nMore     ", TextOf("_MotherBrain_LevelSelect/GetMoreGoldSparksDialog/NeededText"));
		NoErrors();
	}

	[Fact]
	public void EquipAndUnequipAreSavedAndReadBackOnANewStart()
	{
		OpenShop(PurchaseSKU.CookiePack4);
		BuyPaid(PurchaseSKU.CookiePack3);
		GameHost.Tap(Item("Customize", "GoldBlaster") + "ForSaleGroup/BuyButton");	// a buy equips
		// Tapping Equip on the equipped skin unequips it.
		GameHost.Tap(Item("Customize", "GoldBlaster") + "EquipGroup/EquipButton");
		Assert.Equal("Equip", TextOf(Item("Customize", "GoldBlaster") + "EquipGroup/EquipButton/Label"));
		GameHost.Tap(Shop + "Tab_Hats");
		GameHost.Tap(Item("Hats", "Hat_Wizard") + "ForSaleGroup/BuyButton");
		GameHost.Tap(Shop + "Tab_Pets");
		GameHost.Tap(Item("Pets", "Dog_PinkRed") + "ForSaleGroup/BuyButton");
		Assert.Equal("Unequip", TextOf(Item("Pets", "Dog_PinkRed") + "EquipGroup/EquipButton/Label"));

		// A fresh start reads the choices back: no Blaster skin, the wizard hat and the pink dog.
		Boot();
		Assert.Equal(CustomTowerSkin.None, GlobalData.towerSkins[(int)TowerType.Blaster]);
		Assert.Equal(HatType.Hat_Wizard, GlobalData.selectedHat);
		Assert.Equal(PetType.Dog_PinkRed, GlobalData.selectedPet);
	}

	[Fact]
	public void InAppPurchasesDeliverOnlyWhenPaidAndOnce()
	{
		OpenShop(null, false);
		GameHost.Tap(Shop + "Tab_Cookies");
		GameHost.Step();
		// Offline, prices show as "-.--", and buying brings up a Contacting Store popup.
		Assert.Equal("-.--", TextOf(Item("Cookies", "CookiePack1") + "ForSaleGroup/Cost"));
		GameHost.Tap(Item("Cookies", "CookiePack1") + "ForSaleGroup/BuyButton");
		Assert.Equal("Contacting Store", AndroidPopUp.current.title);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameHost.Tap(Shop + "CloseButton");
		GameHost.Tap("_MotherBrain_LevelSelect/MenuBar/ShopButton");
		GameHost.Tap(Shop + "Tab_Cookies");
		// Unpaid, a purchase delivers nothing.
		GameHost.Tap(Item("Cookies", "CookiePack1") + "ForSaleGroup/BuyButton");
		Assert.Equal(0, Creeps1FileIO.GetGoldSparks());

		AndroidInAppPurchaseManager.testPaid = true;
		GameHost.Tap(Item("Cookies", "CookiePack1") + "ForSaleGroup/BuyButton");
		// Paid, the first pack delivers 50 cookies once; the store is left with no unconsumed
		// purchase.
		Assert.Equal(50, Creeps1FileIO.GetGoldSparks());
		Assert.Equal("50", TextOf("_MotherBrain_LevelSelect/MenuBar/GoldSparksText"));
		Assert.Empty(Store.inventory.purchases);
		GameHost.Tap(Shop + "Tab_Upgrades");
		GameHost.Tap(Item("Upgrades", "CookieGrabber") + "ForSaleGroup/BuyButton");
		// The upgrade is owned and equipped at once, and its for-sale group is removed.
		Assert.True(Creeps1FileIO.GetUpgradeOwned(PermUpgradeType.CookieGrabber) && Creeps1FileIO.GetUpgradeEquipped(PermUpgradeType.CookieGrabber));
		Assert.Null(Find(Item("Upgrades", "CookieGrabber") + "ForSaleGroup"));
		NoErrors();
	}

	[Fact]
	public void RestoreConnectsToTheStoreFirst()
	{
		// Seeded before the fresh start, so restoring finds one purchase to deliver.
		Store.inventory.purchases.Add(new GooglePurchaseTemplate { SKU = GPaymentManager.purchaseSKUNames[(int)PurchaseSKU.BlueSparkGrabber] });
		Boot();
		GameHost.Tap("_MotherBrain_MainMenu/PlayButton");
		GameHost.Tap("_MotherBrain_LevelSelect/MenuBar/RestoreButton");
		// Restore first connects the payment manager, then grants the upgrade and closes the
		// connecting dialog.
		Assert.True(GPaymentManager.isInited);
		Assert.True(Creeps1FileIO.GetUpgradeOwned(PermUpgradeType.BlueSparkGrabber));
		Assert.Null(Find("_MotherBrain_LevelSelect/ConnectingToStoreDialog"));
		NoErrors();
	}

	[Fact]
	public void FreeCookiesForAWatchedVideo()
	{
		OpenShop();
		GameHost.Tap(Shop + "Tab_Cookies");
		GameHost.Tap(Item("Cookies", "FreeCookies") + "ForSaleGroup/BuyButton");
		// A watched video gives 5 cookies.
		Assert.Equal(5, Creeps1FileIO.GetGoldSparks());
		Assert.NotNull(Find("_MotherBrain_LevelSelect/ThanksForWatchingVideoDialog"));

		GameHost.Tap(Item("Cookies", "FreeCookies") + "ForSaleGroup/BuyButton");
		// A second tap finds no video and gives nothing, although the ad reports itself available.
		Assert.Equal("Not Available", AndroidPopUp.current.title);
		Assert.Equal(5, Creeps1FileIO.GetGoldSparks());
		Assert.True(HZIncentivizedAd.isAvailable("default"));
		NoErrors();
	}

	[Fact]
	public void GetMoreGoldSparksCountsTheVideoRewardAndOpensTheCookieTab()
	{
		OpenShop(PurchaseSKU.CookiePack1);
		GameHost.Tap(Shop + "Tab_Hats");
		GameHost.Tap(Item("Hats", "Hat_Party") + "ForSaleGroup/BuyButton");
		const string dialog = "_MotherBrain_LevelSelect/GetMoreGoldSparksDialog";
		// The first pack's 50 cookies leave 250 to go on the hat, so the hat costs 300.
		Assert.Equal("You need 250\nMore     ", TextOf(dialog + "/NeededText"));
		GameHost.Tap(dialog + "/WatchVideoButton");
		// The video's 5 cookies lower the need from 250 to 245.
		Assert.Equal("You need 245\nMore     ", TextOf(dialog + "/NeededText"));
		GameHost.Tap("_MotherBrain_LevelSelect/ThanksForWatchingVideoDialog/CloseButton");
		GameHost.Tap(dialog + "/CloseButton");
		Assert.Null(Find(dialog));

		GameHost.Tap(Shop + "CloseButton");
		GameHost.Tap("_MotherBrain_LevelSelect/MenuBar/ShopButton");
		GameHost.Tap(Item("Customize", "JungleBlaster") + "ForSaleGroup/BuyButton");
		// The dialog's shop button closes it and opens the Cookies tab.
		GameHost.Tap(dialog + "/ShopButton");
		Assert.Null(Find(dialog));
		Assert.NotNull(Find(Shop + "Cookies"));
		NoErrors();
	}

	[Fact]
	public void TheEquippedSkinIsBuiltInPlay()
	{
		OpenShop(PurchaseSKU.CookiePack4);
		GameHost.Tap(Item("Customize", "SeaBlaster") + "ForSaleGroup/BuyButton");
		GameHost.Tap(Shop + "Tab_Pets");
		GameHost.Tap(Item("Pets", "Dog_GreyOrange") + "ForSaleGroup/BuyButton");
		Boot();
		GlobalData.SetLevelPack(0);
		GlobalData._alreadySeenNewbieTutorial = true;
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";
		// Goes through the loading screen with pack 0 set, as a real start of a level does.
		Application.LoadLevel("LoadingScreenScene");
		GameHost.Wait(1f);
		GameManager gm = Find("_Managers/GameManager").GetComponent<GameManager>();
		GameTile tile = gm.GetGameTile(5, 0);
		tile.SendMessage("BuildPrePlacedTower", TowerType.Blaster);
		// The preplaced Blaster uses the equipped skin's prefab, and only the bought pet shows on
		// the bed.
		Assert.Equal("SeaBlaster1(Clone)", tile.myTower.name);
		Assert.Equal(new[] { "Dog_GreyOrange" }, gm.myFancyBed.petSprites.Where(p => p.gameObject.activeSelf).Select(p => p.name));
	}
}
