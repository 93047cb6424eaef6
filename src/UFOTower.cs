/*
 * On OnActivate, marks the UFO as the active power tower type, plays a white poof over the tower
 * and summons a spider at its position. The spider is kept in the game manager's mySpider field.
 * The game manager is found once by scene path and shared statically.
 */
using UnityEngine;

public class UFOTower : MonoBehaviour {
	public GameObject SpiderPrefab;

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
		gameManager.activePowerTowerType = TowerType.UFO;
		
		
		GameObject newPoof = (GameObject)Instantiate(gameManager.poofWhitePrefab);
		newPoof.transform.position = transform.position;
		// The poof is 1.5 times the tower's scale, spun to a random angle and parented to the
		// tower.
		newPoof.transform.localScale = transform.localScale * 1.5f;
		newPoof.transform.Rotate(0, 0, Random.Range(0f, 360f), Space.Self);
		newPoof.transform.Translate(0, 0, -0.65f, Space.Self);
		newPoof.transform.parent = transform;

		gameManager.mySpider = (GameObject)Instantiate(SpiderPrefab);
		gameManager.mySpider.transform.position = transform.position;
		gameManager.mySpider.transform.Translate(0.0f, 0.0f, -0.1f); // Fake order in layer, Z determined instead of sprite order in layer
		gameManager.mySpider.transform.localScale = Vector3.one;

	}
}
