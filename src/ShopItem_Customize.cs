/*
 * Sells and equips one cosmetic skin for one tower type, paid from the saved currency balance.
 * Start shows either the for-sale layout or the equip layout, based on saved ownership. BuySkin
 * takes the cost, marks the skin owned and equips it. EquipSkin toggles the tower's entry in
 * GlobalData.towerSkins, saves it, and has every sibling item under the same parent rerun
 * UpdateEquipGroup, so each one shows Equip or Unequip against the new selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class ShopItem_Customize : MonoBehaviour
{
    private MotherBrain_Shop shop;

    public GameObject ForSaleGroup;

    public GameObject EquipGroup;

    public GameObject EquippedSprite;

    public GameObject LockedSprite;

    public tk2dTextMesh EquipButtonText;

    public TowerType towerToSkin;

    public CustomTowerSkin customSkin;

    public int costInGoldSparks;

    public tk2dTextMesh costText;
    
    private void Start()
    {
        this.shop = GameObject.Find("_Shop").GetComponent<MotherBrain_Shop>();
        bool hasSkinType = Creeps1FileIO.GetSkinOwned(this.customSkin);
        if (hasSkinType)
        {
            this.EquipGroup.SetActive(true);
            this.ForSaleGroup.SetActive(false);
            this.LockedSprite.SetActive(false);
            this.UpdateEquipGroup();
        }
        else
        {
            this.EquipGroup.SetActive(false);
            this.ForSaleGroup.SetActive(true);
            this.LockedSprite.SetActive(true);    
            // n0 adds thousands separators and no decimals: 1500 shows as 1,500 in an English
            // culture.
            this.costText.text = this.costInGoldSparks.ToString("n0");
        }
    }
    
    private void UpdateEquipGroup()
    {
        // Shows Unequip only when the tower's current skin is this item's skin and that skin is
        // owned. A selection of None or of another skin shows Equip.
        CustomTowerSkin curSkin = GlobalData.towerSkins[(int)this.towerToSkin];
        bool hasSkinType = Creeps1FileIO.GetSkinOwned(curSkin);
        if (hasSkinType && curSkin == this.customSkin)
        {
            this.EquippedSprite.SetActive(true);
            this.EquipButtonText.text = "Unequip";
        }
        else
        {
            this.EquippedSprite.SetActive(false);
            this.EquipButtonText.text = "Equip";
        }
    }

    private void Update()
    {
        
    }

    public void BuySkin()
    {
        // The cost is checked against GetGoldSparks and taken off through AddToCookies with its
        // negation. A balance equal to the cost is enough: a balance of 500 and a cost of 300
        // leaves 200.
        if (Creeps1FileIO.GetGoldSparks() >= this.costInGoldSparks)
        {
            Creeps1FileIO.AddToCookies(-this.costInGoldSparks);
            Creeps1FileIO.SetSkinOwned(this.customSkin, true);
            
            MotherBrain_LevelSelect mb_LevelSelect = GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>();
            mb_LevelSelect.UpdateGoldSparksText();
            
            this.LockedSprite.SetActive(false);
            this.EquipGroup.SetActive(true);
            // EquipSkin toggles, so it selects this skin unless the tower already had it selected.
            // It also refreshes the sibling items.
            this.EquipSkin();
            this.ForSaleGroup.SetActive(false);
            
            var eventLog = new Dictionary<string, string>
            {
                { "Name", GlobalData.GetTowerSkinName(customSkin) },
            };
            // The same purchase, with the skin's display name, goes to both Flurry and Unity
            // Analytics.
            FlurryAgent.LogEvent("Buy_TowerSkin", eventLog, false);
            
            UnityAnalytics.CustomEvent("Buy_TowerSkin", new Dictionary<string, object>
            {
                { "Name", GlobalData.GetTowerSkinName(customSkin) }
            });
        }
        else
        {
            // When the balance is short, the level-select screen offers more currency and is
            // passed the full cost.
			MotherBrain_LevelSelect mb_LevelSelect = GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>();
			mb_LevelSelect.ShowGetMoreGoldSparksDialog(this.costInGoldSparks);
        }
    }

    public void EquipSkin()
    {
        // Choosing the skin that is already equipped clears the tower back to None.
        if (GlobalData.towerSkins[(int)towerToSkin] != this.customSkin)
        {
            GlobalData.towerSkins[(int)towerToSkin] = this.customSkin;
        }
        else
        {
            GlobalData.towerSkins[(int)towerToSkin] = CustomTowerSkin.None;
        }
        // Saves the resulting selection, None included.
        Creeps1FileIO.SetSkinSelected(towerToSkin, GlobalData.towerSkins[(int)towerToSkin]);
        
        var bigParent = this.transform.parent.gameObject;
        // BroadcastMessage reaches this object and every child of the parent. DontRequireReceiver
        // keeps objects without UpdateEquipGroup from logging errors.
        bigParent.BroadcastMessage("UpdateEquipGroup", SendMessageOptions.DontRequireReceiver);
    }
}
