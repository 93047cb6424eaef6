/*
 * Prompts the player for more gold sparks when a purchase price is too high. It shows the
 * shortfall and hides itself once the balance covers the price. The player can watch a rewarded
 * "default" video, which is fetched ahead of time and shown through a message to the
 * HeyzapCallbacks object, or jump to the shop's cookies tab.
 */
using UnityEngine;

public class GetMoreGoldSparksDialog : MonoBehaviour
{
	public int purchasePrice = 0;
	public tk2dTextMesh purchasePriceInGoldSparksText;
	
	// Use this for initialization
	void Start ()
	{
		if ( !HZIncentivizedAd.isAvailable("default") )
		{
			HZIncentivizedAd.fetch( "default" );
		}
	}

	void SetPurchasePrice(int purchasePriceInGoldSparks)
	{
		purchasePrice = purchasePriceInGoldSparks;
		UpdateNeededText();
	}

	void UpdateNeededText()
	{
		int goldAndSparks = Creeps1FileIO.GetGoldSparks();
		// For a price of 500 and a balance of 320, the text reads "You need 180".
		purchasePriceInGoldSparksText.text = "You need "+ ( purchasePrice - goldAndSparks ) + "\nMore     ";
		if ( goldAndSparks >= purchasePrice )
		{
			this.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void CloseDialog()
	{
		this.gameObject.SetActive(false);
	}

	void WatchIncentivizedVideo()
	{
		// If no video is ready, the player is told so and a new fetch starts for the next attempt.
		if ( !HZIncentivizedAd.isAvailable("default"))
		{
			AndroidMessage.Create("Not Available", "Video not available, try again later!");
			HZIncentivizedAd.fetch("default");
			return;
		}
		
		GameObject heyzapCallbacks = GameObject.Find("HeyzapCallbacks");
		heyzapCallbacks.SendMessage("GetMore_ShowAd", SendMessageOptions.DontRequireReceiver );
	}

	void GoToSparkShop()
	{
		MotherBrain_LevelSelect motherBrain = GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>();

		// Close the dialog that this dialog relies on
		motherBrain.levelPackDialogGroup.BroadcastMessage("BuyLevelPackDialog_Hide",SendMessageOptions.DontRequireReceiver );

		motherBrain.OnOpenShop();
		motherBrain.OnShopShowTab_Cookies();

		this.gameObject.SetActive(false);
	}
}
