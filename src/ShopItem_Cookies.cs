/*
 * Shows one currency pack's store price and starts its in-app purchase. DeliverCookies refreshes
 * the level-select currency display when a delivery matches this pack. Each purchase attempt shows
 * buttonBlocker, and Update hides it after three seconds.
 */
using UnityEngine;

public class ShopItem_Cookies : MonoBehaviour
{
	private MotherBrain_Shop shop;

	public PurchaseSKU cookiePackSKUEnum;

	public CookiePack cookiePackType;

	public tk2dTextMesh costText;
    
	public GameObject buttonBlocker;

	private float buttonBlockerTimeLeft;

	private void Start()
	{
		this.shop = GameObject.Find("_Shop").GetComponent<MotherBrain_Shop>();
		this.InitPriceText();
	}
	
	private void Update()
	{
		// The countdown keeps going below zero, and SetActive(false) runs every frame once it is
		// zero or less.
		this.buttonBlockerTimeLeft -= Time2.deltaTime;
		if (this.buttonBlockerTimeLeft <= 0f)
		{
			this.buttonBlocker.SetActive(false);
		}
	}
	
	public void BuyCookies()
	{
        // Purchases need the store's product list, so taps before initialisation only show a
        // message.
        if (!GPaymentManager.isInited)
        {
            AndroidMessage.Create("Contacting Store", "Retrieving prices. Please try again in a few moments.");
            return;
        }
        
        // The SKU enum value indexes purchaseSKUNames, so the enum order must match that array.
        SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(GPaymentManager.purchaseSKUNames[(int)this.cookiePackSKUEnum]);
        // Blocks repeat taps for three seconds. For example, at 0.5 s per frame the blocker hides
        // on the sixth frame.
        this.buttonBlockerTimeLeft = 3f;
        this.buttonBlocker.SetActive(true);
    }

	private void DeliverCookies(CookiePack newCookiePackType)
	{
		// Deliveries for any other pack type are ignored.
		if (newCookiePackType != this.cookiePackType)
		{
			return;
		}
		MotherBrain_LevelSelect mb_LevelSelect = GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>();
		mb_LevelSelect.UpdateGoldSparksText();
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
        GoogleProductTemplate p = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(GPaymentManager.purchaseSKUNames[(int)this.cookiePackSKUEnum]);
        if (p != null)
            this.costText.text = p.price;
    }
}
