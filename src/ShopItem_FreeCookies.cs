/*
 * Shows a Heyzap rewarded video through the HeyzapCallbacks object when one is ready. Otherwise it
 * tells the player and requests another video.
 */
using UnityEngine;

public class ShopItem_FreeCookies : MonoBehaviour
{
	private void Start()
	{
	}
	
	private void Update()
	{
	}
    
	private void WatchRewardedVideo()
	{
		if (!HZIncentivizedAd.isAvailable("default"))
		{
			AndroidMessage.Create("Not Available", "Video not available, try again later!");
			// Starts a fetch so that a later tap may find a video ready.
			HZIncentivizedAd.fetch("default");
		}
		else
		{
			GameObject hzSDKObj = GameObject.Find("HeyzapCallbacks");
			hzSDKObj.SendMessage("GetMore_ShowAd", SendMessageOptions.DontRequireReceiver);
		}
	}
}
