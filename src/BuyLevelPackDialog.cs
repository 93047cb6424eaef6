/*
 * The dialog a tap on a locked level pack's cover opens. It shows the pack's store price and buys the
 * pack's SKU through the billing plug-in; GPaymentManager unlocks the pack when the purchase comes
 * back paid, and the cover plays its unlock. A buy, or BuyLevelPackDialog_Hide, closes the dialog.
 */
using UnityEngine;

public class BuyLevelPackDialog : MonoBehaviour
{
	public PurchaseSKU levelPackSKUEnum;

	public tk2dTextMesh costText;

	private void Start()
	{
		this.InitPriceText();
	}

	public void BuyLevelPack()
	{
		// Purchases need the store's product list, so taps before initialisation only show a
		// message.
		if (!GPaymentManager.isInited)
		{
			AndroidMessage.Create("Contacting Store", "Retrieving prices. Please try again in a few moments.");
			return;
		}

		// The SKU enum value indexes purchaseSKUNames, so the enum order must match that array.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(GPaymentManager.purchaseSKUNames[(int)this.levelPackSKUEnum]);
		this.BuyLevelPackDialog_Hide();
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
		GoogleProductTemplate p = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(GPaymentManager.purchaseSKUNames[(int)this.levelPackSKUEnum]);
		if (p != null)
		{
			this.costText.text = p.price;
		}
	}

	public void BuyLevelPackDialog_Hide()
	{
		this.gameObject.SetActive(false);
	}
}
