/*
 * Road tile whose oil sprite is hidden in Awake and toggled by the ShowOilSprite and HideOilSprite
 * messages, each of which also spawns a white poof on the tile.
 */
using UnityEngine;

public class RoadTile : MonoBehaviour {
	public GameObject oilSprite;
	private static GameManager gameManager;	
	// Use this for initialization
	void Awake () 
	{
		oilSprite.SetActiveRecursively(false);
		
		// If the manager isn't found, the static stays null and the next tile's Awake retries the
		// lookup; both oil messages depend on it being set.
		if(!gameManager) 
		{
			GameObject gameManagerObject = GameObject.Find("_Managers/GameManager");
			if(gameManagerObject)
			{
				gameManager = gameManagerObject.GetComponent<GameManager>();
			}
		}
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void ShowOilSprite()
	{
		GameObject poofInst = (GameObject)Instantiate(gameManager.poofWhitePrefab);
		poofInst.transform.position = transform.position;
		// The poof is 0.75 of the tile's scale, randomly rotated, moved 0.65 along local -z and
		// parented to the tile.
		poofInst.transform.localScale = transform.localScale * 0.75f;
		poofInst.transform.Rotate(0, 0, Random.Range(0.0f, 360.0f), Space.Self);
		poofInst.transform.Translate(0.0f, 0.0f, -0.65f, Space.Self);
		poofInst.transform.parent = transform;
		
		oilSprite.SetActiveRecursively(true);
	}
	
	void HideOilSprite()
	{
		GameObject poofInst = (GameObject)Instantiate(gameManager.poofWhitePrefab);
		poofInst.transform.position = transform.position;
		poofInst.transform.localScale = transform.localScale * 0.75f;
		poofInst.transform.Rotate(0, 0, Random.Range(0.0f, 360.0f), Space.Self);
		poofInst.transform.Translate(0.0f, 0.0f, -0.65f, Space.Self);
		poofInst.transform.parent = transform;
		
		oilSprite.SetActiveRecursively(false);
	}
}
