/*
 * Sells and equips one pet, paid from the saved currency balance. Start shows the for-sale or
 * equip layout from saved ownership. BuyPet takes costInCookies, marks the pet owned and equips
 * it. EquipPet toggles GlobalData.selectedPet and saves it. It then has every item under the same
 * parent rerun UpdateEquipGroup, so each one shows Equip or Unequip against the new selection.
 * Only one pet can be selected at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class ShopItem_Pets : MonoBehaviour
{
    private MotherBrain_Shop shop;

    public GameObject ForSaleGroup;

    public GameObject EquipGroup;

    public GameObject EquippedSprite;

    public GameObject LockedSprite;

    public tk2dTextMesh EquipButtonText;

    public PetType petType;

    public int costInCookies;

    public tk2dTextMesh costText;
    
    /// <summary>
    /// An owned pet shows the equip controls, and an unowned one shows its price with the lock.
    /// </summary>
    private void Start()
    {
        this.shop = GameObject.Find("_Shop").GetComponent<MotherBrain_Shop>();
        bool hasPetType = Creeps1FileIO.GetPetOwned(this.petType);
        if (hasPetType)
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
            // n0 gives thousands separators and no decimals: 2500 becomes 2,500 in an English
            // culture.
            this.costText.text = this.costInCookies.ToString("n0");
        }
    }
    
    /// <summary>
    /// This runs on every sibling after any pet toggle, so it reads the shared selectedPet rather
    /// than any local state.
    /// </summary>
    private void UpdateEquipGroup()
    {
        bool hasPetType = Creeps1FileIO.GetPetOwned(this.petType);
        // Shows Unequip only for an owned pet that is the current selection.
        if (hasPetType && GlobalData.selectedPet == this.petType)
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

    public void BuyPet()
    {
        // The balance is read with GetGoldSparks and reduced by AddToCookies with a negative
        // amount. A balance of 120 and a cost of 100 leaves 20, and an equal balance is enough.
        if (Creeps1FileIO.GetGoldSparks() >= this.costInCookies)
        {
            Creeps1FileIO.AddToCookies(-this.costInCookies);
            Creeps1FileIO.SetPetOwned(this.petType, true);
            
            MotherBrain_LevelSelect mb_LevelSelect = GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>();
            // Refreshes the level-select currency display after the deduction.
            mb_LevelSelect.UpdateGoldSparksText();
            
            this.LockedSprite.SetActive(false);
            this.EquipGroup.SetActive(true);
            // EquipPet toggles, so this selects the new pet unless it was already the selected
            // one.
            this.EquipPet();
            this.ForSaleGroup.SetActive(false);
            
            var eventLog = new Dictionary<string, string>
            {
                { "Name", GlobalData.GetPetName(petType) },
            };
            // Logs the purchase, with the pet's display name, to both Flurry and Unity Analytics.
            FlurryAgent.LogEvent("Buy_Pet", eventLog, false);
            
            UnityAnalytics.CustomEvent("Buy_Pet", new Dictionary<string, object>
            {
                { "Name", GlobalData.GetPetName(petType) }
            });
        }
        else
        {
            // When the balance is short, the level-select screen offers more currency and is
            // passed the full cost.
			MotherBrain_LevelSelect mb_LevelSelect = GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>();
			mb_LevelSelect.ShowGetMoreGoldSparksDialog(this.costInCookies);
        }
    }

    public void EquipPet()
    {
        // Choosing the pet that is already selected sets the selection back to None.
        if (GlobalData.selectedPet != this.petType)
        {
            GlobalData.selectedPet = this.petType;
        }
        else
        {
            GlobalData.selectedPet = PetType.None;
        }
        // Saves the new selection, None included.
        Creeps1FileIO.SetSelectedPet(GlobalData.selectedPet);
        
        var bigParent = this.transform.parent.gameObject;
        // Reaches this object and all siblings under the parent. Objects without UpdateEquipGroup
        // are skipped silently.
        bigParent.BroadcastMessage("UpdateEquipGroup", SendMessageOptions.DontRequireReceiver);
    }
}
