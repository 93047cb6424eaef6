// The level select scene's shop: the five tabs of "_Shop" (MotherBrain_Shop), their scrollable areas and store
// item prefabs (ShopItem_*); the shop button, the get-more dialog's video and shop buttons, and HeyzapCallbacks.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>For the level select builder: the shop's tabs and items, its buttons elsewhere in the scene, HeyzapCallbacks.</summary>
	static void ShopObjects(GameObject go)
	{
		var shop = go.GetComponent<MotherBrain_Shop>();
		MotherBrain_LevelSelect levelSelect = shop.motherBrain_LevelSelect;
		GameObject shopButton = Button("ShopButton", levelSelect.levelPackMenuBar, null, "OnTap");
		shopButton.GetComponent<rui_instantbutton3>().targetObject = shopButton;
		Add<ShopButton>(shopButton, b => b.messageTarget = levelSelect.gameObject);
		GameObject getMore = levelSelect.getMoreGoldSparksDialog;
		Button("WatchVideoButton", getMore, getMore, "WatchIncentivizedVideo");
		Button("ShopButton", getMore, getMore, "GoToSparkShop");

		Button("CloseButton", go, go, "CloseShop");
		shop.tabButton_Customize = ShopTab(go, "Customize", out shop.tabObject_Customize, out shop.scrollableArea_Customize);
		shop.tabButton_Upgrades = ShopTab(go, "Upgrades", out shop.tabObject_Upgrades, out shop.scrollableArea_Upgrades);
		shop.tabButton_Gems = ShopTab(go, "Cookies", out shop.tabObject_Gems, out shop.scrollableArea_Gems);
		shop.tabButton_Pets = ShopTab(go, "Pets", out shop.tabObject_Pets, out shop.scrollableArea_Pets);
		shop.tabButton_Hats = ShopTab(go, "Hats", out shop.tabObject_Hats, out shop.scrollableArea_Hats);

		shop.storeItems_Customize = Enumerable.Range(1, 4).Select(i => Cosmetic<ShopItem_Customize>(((CustomTowerSkin)i).ToString(), "BuySkin", "EquipSkin",
			c => { c.towerToSkin = TowerType.Blaster; c.customSkin = (CustomTowerSkin)i; c.costInGoldSparks = 500; })).ToArray();
		shop.storeItems_Hats = Enumerable.Range(1, 6).Select(i => Cosmetic<ShopItem_Hats>(((HatType)i).ToString(), "BuyHat", "EquipHat",
			c => { c.hatType = (HatType)i; c.costInCookies = 300; })).ToArray();
		shop.storeItems_Pets = Enumerable.Range(1, 9).Select(i => Cosmetic<ShopItem_Pets>(((PetType)i).ToString(), "BuyPet", "EquipPet",
			c => { c.petType = (PetType)i; c.costInCookies = 400; })).ToArray();
		shop.storeItems_Upgrades_GooglePlay = Enumerable.Range(0, 3).Select(i => StoreItem<ShopItem_Upgrades>(((PermUpgradeType)i).ToString(), "BuyUpgrade",
			(c, item) => { c.upgradeType = (PermUpgradeType)i; c.upgradeSKUEnum = PurchaseSKU.CookieTripler + i; c.ForSaleGroup = item; c.costText = Text("Cost", item); })).ToArray();
		shop.storeItems_Gems_GooglePlay = new[] { StoreItem<ShopItem_FreeCookies>("FreeCookies", "WatchRewardedVideo", null) }
			.Concat(Enumerable.Range(0, 4).Select(i => StoreItem<ShopItem_Cookies>("CookiePack" + (i + 1), "BuyCookies", (c, item) =>
			{
				c.cookiePackSKUEnum = PurchaseSKU.CookiePack1 + i;
				c.cookiePackType = (CookiePack)i;
				c.costText = Text("Cost", item);
				c.buttonBlocker = Sprite("ButtonBlocker", item, false).gameObject;
			}))).ToArray();

		Add<HeyzapCallbacks>(Obj("HeyzapCallbacks"));
	}

	/// <summary>A tab: its button on the shop and its object with the scrollable area.</summary>
	static GameObject ShopTab(GameObject shop, string name, out GameObject tab, out tk2dUIScrollableArea area)
	{
		tab = Obj(name, shop);
		area = Add<tk2dUIScrollableArea>(Obj("ScrollableArea", tab));
		return Button("Tab_" + name, shop, shop, "ShowTab_" + name);
	}

	/// <summary>A store item prefab with its script and a button (in a "ForSaleGroup" object) that sends it buy.</summary>
	static tk2dUILayout StoreItem<T>(string name, string buy, Action<T, GameObject> bind) where T : MonoBehaviour
	{
		GameObject item = Engine.Prefab("ShopItem_" + name);
		GameObject sale = Obj("ForSaleGroup", item);
		Button("BuyButton", sale, item, buy);
		Add<T>(item, c => bind?.Invoke(c, sale));
		return Add<tk2dUILayout>(item);
	}

	/// <summary>A skin, hat or pet: for sale with its cost, or owned with its Equip/Unequip button; equipped and locked marks.</summary>
	static tk2dUILayout Cosmetic<T>(string name, string buy, string equip, Action<T> bind) where T : MonoBehaviour
	{
		return StoreItem<T>(name, buy, (c, sale) =>
		{
			GameObject item = sale.transform.parent.gameObject, equipGroup = Obj("EquipGroup", item);
			dynamic d = c;
			d.ForSaleGroup = sale;
			d.costText = Text("Cost", sale);
			d.EquipGroup = equipGroup;
			d.EquipButtonText = Text("Label", Button("EquipButton", equipGroup, item, equip));
			d.EquippedSprite = Sprite("EquippedSprite", item, false).gameObject;
			d.LockedSprite = Sprite("LockedSprite", item).gameObject;
			bind(c);
		});
	}
}
