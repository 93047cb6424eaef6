/*
 * The panel shown after a won game instead of an ad; GameManager.NewsFailedToLoad writes its
 * message.
 */
using UnityEngine;

public class AfterGameNewsPanel : MonoBehaviour
{
	public tk2dTextMesh myMessageText;
}
