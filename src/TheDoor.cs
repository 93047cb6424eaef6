/*
 * Tap handler for the door. On standard and endless levels, a tap replaces any existing no-smoking
 * sign with a fresh one in front of the door. On doorbuster levels, a tap toggles the door as the
 * current doodad target and moves the shared target arrow onto it. Other level types ignore taps.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheDoor : MonoBehaviour 
{
	public int HP;
	public List<GameObject> myBlasterSplats;
	
	private GameManager gameManager;
	private GameObject myNoSmokingSign;
	
	void Awake()
	{
		GameObject gameManagerObj = GameObject.Find("GameManager");
		gameManager = gameManagerObj.GetComponent<GameManager>();
	}
		
	void Update () 
	{

	}

	void OnTap()
	{
		if(gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_STANDARD || gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS)
		{
			// pose defensively, ex: "nice try"
			
			if(myNoSmokingSign)
			{
				// Only one sign exists at a time; the earlier one is destroyed before the new one
				// is made.
				DestroyObject(myNoSmokingSign);
			}
			
			myNoSmokingSign = (GameObject)Instantiate(gameManager.noSmokingPrefab);
			myNoSmokingSign.transform.parent = transform;
			myNoSmokingSign.transform.localPosition = Vector3.zero;
			myNoSmokingSign.transform.Translate(0.0f, 0.0f, -0.1f);
			return;
		}
		else if(gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER)
		{
			TargetMe();
		}
	}
	
	void TargetMe()
	{
	
		// ClearTargets runs first, before the toggle checks the current target.
		gameManager.ClearTargets();
		
		if(gameManager.currentDoodadTarget == gameObject)
		{
			gameManager.currentDoodadTarget = null;
			gameManager.currentDoodadTargetArrow.gameObject.active = false;
		}
		else
		{
			gameManager.currentDoodadTarget = gameObject;
			gameManager.currentDoodadTargetArrow.transform.parent = gameObject.transform;
			gameManager.currentDoodadTargetArrow.gameObject.active = true;
			gameManager.currentDoodadTargetArrow.transform.position = transform.position;
			// The arrow sits 0.115 of the door's y scale above its centre, e.g. 0.23 for scale 2,
			// and 0.07 along local -z.
			gameManager.currentDoodadTargetArrow.transform.Translate(0.0f, gameManager.currentDoodadTarget.transform.localScale.y*0.115f, -0.07f, Space.Self);
		}
	}
}
