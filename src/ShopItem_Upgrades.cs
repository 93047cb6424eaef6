/*
 * Sells one permanent upgrade through in-app purchase and keeps its owned and equipped flags in
 * saved data. Start hides the for-sale group when the upgrade is owned, and otherwise fills in the
 * store price. DeliverUpgrade saves the matching upgrade as owned and equipped once a purchase
 * comes back. ToggleEquipped and SetUpgradeEquipped change only the equipped flag and write the
 * saved owned flag back as it was read.
 */
using UnityEngine;

public class ShopItem_Upgrades : MonoBehaviour
{
	private MotherBrain_Shop shop;

	public PurchaseSKU upgradeSKUEnum;

	public GameObject ForSaleGroup;

	public PermUpgradeType upgradeType;

	public tk2dTextMesh costText;

	private void Start()
	{
		this.shop = GameObject.Find("_Shop").GetComponent<MotherBrain_Shop>();
		// An upgrade already owned from saved data never shows its price.
		bool isOwned = Creeps1FileIO.GetUpgradeOwned(this.upgradeType);
		if (isOwned)
		{
			this.ForSaleGroup.SetActive(false);
		}
		else
		{
			this.ForSaleGroup.SetActive(true);
			this.InitPriceText();
		}
		this.UpdateEquipGroup();
	}

	private void UpdateEquipGroup()
	{
	}

	private void Update()
	{
	}

	public void BuyUpgrade()
	{
        // Purchases need the store's product list, so taps before initialisation only show a
        // message.
        if (!GPaymentManager.isInited)
        {
            AndroidMessage.Create("Contacting Store", "Retrieving prices. Please try again in a few moments.");
            return;
        }
        
        // The enum value indexes purchaseSKUNames, so the enum order must match that array.
        SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(GPaymentManager.purchaseSKUNames[(int)this.upgradeSKUEnum]);
    }

	private void DeliverUpgrade(PermUpgradeType newUpgradeType)
	{
		// Deliveries for other upgrade types are ignored.
		if (newUpgradeType != this.upgradeType)
		{
			return;
		}
		// A newly bought upgrade is saved as equipped straight away.
		Creeps1FileIO.SetUpgradeOwnedAndEquipped(this.upgradeType, true, true);
		this.ForSaleGroup.SetActive(false);
		this.UpdateEquipGroup();
	}

	public void ToggleEquipped()
	{
		bool upgradeOwned = Creeps1FileIO.GetUpgradeOwned(this.upgradeType);
		bool upgradeEquipped = Creeps1FileIO.GetUpgradeEquipped(this.upgradeType);
		// The setter writes both flags, so the owned flag is read first and passed back unchanged.
		// An unowned upgrade can still have its equipped flag flipped here.
		Creeps1FileIO.SetUpgradeOwnedAndEquipped(this.upgradeType, upgradeOwned, !upgradeEquipped);
		this.UpdateEquipGroup();
	}

	public void SetUpgradeEquipped(bool equipped)
	{
		bool upgradeOwned = Creeps1FileIO.GetUpgradeOwned(this.upgradeType);
		Creeps1FileIO.SetUpgradeOwnedAndEquipped(this.upgradeType, upgradeOwned, equipped);
		this.UpdateEquipGroup();
	}

	public void InitPriceText()
	{
		Debug.Log("Buy Level Pack Dialog: InitPriceText");
        // The dashes stay when the store is not initialised or no product details come back for
        // the SKU.
        this.costText.text = "-.--";
        if (!GPaymentManager.isInited)
        {
            return;
        }
        GoogleProductTemplate p = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(GPaymentManager.purchaseSKUNames[(int)this.upgradeSKUEnum]);
        if (p != null)
            this.costText.text = p.price;
	}
}
