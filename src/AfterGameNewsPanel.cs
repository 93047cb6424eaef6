/*
 * The panel shown after a won game instead of an ad; GameManager.NewsFailedToLoad writes its
 * message. There is no news source to load from, so each time the panel shows it has the game
 * manager write that message.
 */
using UnityEngine;

public class AfterGameNewsPanel : MonoBehaviour
{
	public tk2dTextMesh myMessageText;

	void OnEnable()
	{
		GameObject.Find("_Managers/GameManager").GetComponent<GameManager>().NewsFailedToLoad();
	}
}
