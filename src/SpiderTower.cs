/*
 * Summons the spider power. On activation it marks Spider as the game manager's active power type
 * and plays a white poof on the tower. It then spawns a spider at the tower and keeps it in the
 * manager's mySpider.
 */
using UnityEngine;

public class SpiderTower : MonoBehaviour {

	public GameObject SpiderPrefab;
	
	static GameManager gameManager;
	
	// Use this for initialization
	void Awake () {
		// The manager reference is static, so only the first instance searches the scene and later
		// ones reuse it.
		if( ! gameManager ) {
			var gameManagerObj = GameObject.Find( "_Managers/GameManager" );
			gameManager = gameManagerObj.GetComponent< GameManager >();
		}
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnActivate () {
		gameManager.activePowerTowerType = TowerType.Spider;
		
		
		var poof = (GameObject) Instantiate( gameManager.poofWhitePrefab );
		poof.transform.position = transform.position;
		poof.transform.localScale = transform.localScale * 1.5f;
		poof.transform.Rotate( 0, 0, Random.Range( 0f, 360f ), Space.World );
		poof.transform.Translate( 0, 0, -0.65f, Space.World );
		poof.transform.parent = transform;	
		
		
		gameManager.mySpider = (GameObject) Instantiate( SpiderPrefab );
		gameManager.mySpider.transform.position = transform.position;
		gameManager.mySpider.transform.Translate( 0, 0, -0.1f );
		gameManager.mySpider.transform.localScale = Vector3.one;
	}
}
