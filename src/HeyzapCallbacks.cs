/*
 * The object the shop and the get-more dialog ask for a rewarded video (GetMore_ShowAd). It shows the
 * incentivized video and, once the player has watched it to the end, gives the level select's video reward.
 */
using UnityEngine;

public class HeyzapCallbacks : MonoBehaviour
{
	void Start()
	{
		HZIncentivizedAd.setDisplayListener(OnAdDisplay);
	}

	void GetMore_ShowAd()
	{
		HZIncentivizedAd.show("default");
	}

	void OnAdDisplay(string state, string tag)
	{
		if (state == "completed")
		{
			GameObject.Find("_MotherBrain_LevelSelect").GetComponent<MotherBrain_LevelSelect>().GiveVideoReward();
		}
	}
}
