/*
 * Slides a timer bar down into view while the GameManager reports a powered tower as active, and
 * back up when it isn't. While active, the progress bar shows the remaining fraction of active
 * time. The anchor moves speedPerSecond units per second and is clamped at shownHeight going down
 * and hiddenHeight going up.
 */
using UnityEngine;

public class SuperTowerTimerBar : MonoBehaviour {

	public tk2dUIProgressBar progressBar;
	public TowerBrain activeTower;
	public GameObject movingAnchor;
	
	public float shownHeight;
	public float hiddenHeight;
	
	public float speedPerSecond;
	
	private GameManager gameManager;
	
	// Use this for initialization
	void Start () 
	{
		// Found by the name GameManager rather than by a path, so Start needs an object with that
		// name in the scene.
		GameObject gameManagerObj = GameObject.Find("GameManager");
		gameManager = gameManagerObj.GetComponent<GameManager>();
		
		HideSuperTimerBar();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (gameManager.powerTowerIsActive)
		{
			// For example, 3 s remaining of 12 shows 0.25.
			progressBar.Value = gameManager.activeTimeRemaining / gameManager.maxActiveTime;
			
			movingAnchor.transform.Translate(0.0f, -speedPerSecond*Time.deltaTime, 0.0f);
			
			
			Vector3 anchorPosition = movingAnchor.transform.localPosition;
			// The anchor stops at shownHeight on the way down; the clamps only work if
			// hiddenHeight is above shownHeight.
			anchorPosition.y = Mathf.Max( anchorPosition.y, shownHeight );
			movingAnchor.transform.localPosition = anchorPosition;
		}
		else
		{
			movingAnchor.transform.Translate(0.0f, speedPerSecond*Time.deltaTime, 0.0f);
			
			
			Vector3 anchorPosition = movingAnchor.transform.localPosition;
			anchorPosition.y = Mathf.Min( anchorPosition.y, hiddenHeight );
			movingAnchor.transform.localPosition = anchorPosition;
		}
		
	}

	void ShowSuperTimerBar(TowerBrain theTower)
	{
		activeTower = theTower;
	}
	
	void HideSuperTimerBar()
	{
		activeTower = null;
	}
}
