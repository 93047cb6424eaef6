/*
 * On a fixed interval, plays a rub animation and then drops a pooled spark at its own position,
 * repeating forever.
 */
using UnityEngine;

public class Sweater : MonoBehaviour {

	public tk2dSpriteAnimator mySpriteAnim;
	public string idleAnim;
	public string rubAnim;
	public float secondsBetweenRubs;
	public float secondsUntilNextRub;
	
	static GameCommonManager gcm;
	
	// Use this for initialization
	void Awake () {
		mySpriteAnim.Play( idleAnim );
		// The countdown is set here, so any value for secondsUntilNextRub set in the inspector is
		// replaced.
		secondsUntilNextRub = secondsBetweenRubs;
	}
	
	void Start () {
		// gcm is static and is fetched once through the scene's GameManager.
		if( ! gcm ) {
			var gcmObj = GameObject.Find( "GameManager" );
			var gameManager = gcmObj.GetComponent< GameManager >();
			gcm = gameManager.gcm;
		}
	}
	
	// Update is called once per frame
	void Update () {
		secondsUntilNextRub -= Time2.deltaTime;
		// The rub starts 3.05 seconds before the spark; with secondsBetweenRubs at 10 it runs from
		// 6.95 to 10 seconds after each reset.
		if( secondsUntilNextRub <= 3.05f ) {
			mySpriteAnim.Play( rubAnim );
		}
		if( secondsUntilNextRub <= 0 ) {
			secondsUntilNextRub = secondsBetweenRubs;
			mySpriteAnim.Play( idleAnim );
			var sparkObj = gcm.poolManager.PoolGet( gcm.sparkPrefab );
			sparkObj.transform.position = transform.position;
			sparkObj.transform.rotation = Quaternion.identity;
			sparkObj.SendMessage( "PoolPostInit" );
		}
	}
}
