/*
 * On OnActivate, marks the whirlwind as the active power tower type and plays a white poof over
 * the tower. It then spawns a tornado, stored in the same mySpider field the UFO tower uses. The
 * tornado is sent to the tile at Dest_i, Dest_j rather than starting at the tower.
 */
using UnityEngine;

public class WhirlwindTower : MonoBehaviour {
	public GameObject TornadoPrefab;

	private static GameManager gameManager;
	
	void Awake()
	{
		if(!gameManager)
		{
			GameObject gameManagerObj = GameObject.Find("_Managers/GameManager");
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnActivate()
	{
		gameManager.activePowerTowerType = TowerType.Whirlwind;
		
		GameObject newPoof = (GameObject)Instantiate(gameManager.poofWhitePrefab);
		newPoof.transform.position = transform.position;
		newPoof.transform.localScale = transform.localScale * 1.5f;
		newPoof.transform.Rotate(0, 0, Random.Range(0f, 360f), Space.Self);
		newPoof.transform.Translate(0, 0, -0.65f, Space.Self);
		newPoof.transform.parent = transform;
		
		gameManager.mySpider = (GameObject)Instantiate(TornadoPrefab);
		gameManager.mySpider.transform.localScale = Vector3.one;
		
		Tornado spiderScript = gameManager.mySpider.GetComponent<Tornado>();
		spiderScript.ArriveAt(gameManager.Dest_i, gameManager.Dest_j);
	}
}
