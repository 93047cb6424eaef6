/*
 * Turns drag input into scrolling of the level list. Every drag position is converted to a
 * screen-centred space and passed to motherBrain.SetScrollPos, while each OnDrag measures the
 * anchor's horizontal speed. On release, the last measured speed becomes the flick speed that
 * keeps the list moving. A release within 0.08 units of the press point also sends OnTap.
 */
using UnityEngine;

public class LevelSelectScroller : MonoBehaviour {
	
	MotherBrain_LevelSelect motherBrain;
	private Vector3 initialPos;
	public static bool isDragging;
	
	// Use this for initialization
	void Awake () {
		isDragging = false;
		GameObject brainObj = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = brainObj.GetComponent<MotherBrain_LevelSelect>();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	//Math to have the screen center be 0,0
	Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos) {
		pixelPos.x -= Screen.width/2f; 
		pixelPos.y -= Screen.height/2f; 
		// Both axes are divided by half the height, so units are square and the screen spans -1 to
		// 1 vertically: on a 1920x1080 screen, pixel (1500, 540) becomes (1.0, 0).
		pixelPos.x /= Screen.height/2f; 
		pixelPos.y /= Screen.height/2f;
		
		return pixelPos;
	}
	
	float calcSpeedThisFrame(Vector3 worldCoords) {
		// This must run before SetScrollPos, since oldPos is the anchor as last placed.
		Vector3 oldPos = motherBrain.levelSelectPreviewAnchor.transform.position;
		Vector3 newPos = motherBrain.GetNewUncappedPreviewAnchorPos(worldCoords);
		
		//distance/second
		float speed = (newPos.x - oldPos.x) / Time.deltaTime;
		
		const float maxSpeed = 20f;
		speed = Mathf.Max(speed, -maxSpeed);
		speed = Mathf.Min(speed, maxSpeed);
		
		// A single still frame returns the previous speed, so a brief pause does not kill the
		// flick; from the second still frame on, 0 is returned.
		if (speed == 0) {
			if (motherBrain.zeroFrames == 0) {
				speed = motherBrain.lastSpeed;
			}
			motherBrain.zeroFrames++;
		} else {
			motherBrain.zeroFrames = 0;
		}
		
		return speed;
	}

	void OnDragStart(Vector3 worldPos) {
		isDragging = true;
		
		//reset
		motherBrain.levelSelectPreviewScrollSpeed = 0f;
		motherBrain.lastSpeed = 0f;
		motherBrain.zeroFrames = 0;
		
		Vector3 worldCoords = ConvertPixelCoordsToWorldCoords(worldPos);
		initialPos = worldCoords;
		motherBrain.initialOffset = motherBrain.levelSelectPreviewAnchor.transform.position - worldCoords;
		
		motherBrain.SetScrollPos(worldCoords);
	}
	
	public void OnDrag(Vector3 worldPos) {
		//There is a bug where you get no OnDragEnd if you flick FAST
		//So make sure the flick doesn't come back on the next drag
		motherBrain.levelSelectPreviewScrollSpeed = 0f;
		
		Vector3 worldCoords = ConvertPixelCoordsToWorldCoords(worldPos);
		motherBrain.lastSpeed = calcSpeedThisFrame(worldCoords);
		
		motherBrain.SetScrollPos(worldCoords);
	}
	
	void OnDragEnd(Vector3 worldPos) {
		isDragging = false;
		
		motherBrain.levelSelectPreviewScrollSpeed = motherBrain.lastSpeed;
		
		Vector3 worldCoords = ConvertPixelCoordsToWorldCoords(worldPos);
		motherBrain.SetScrollPos(worldCoords);
		
		float tapTestRange = 0.08f;
		// 0.08 units is 4% of the screen height, about 43 pixels on a 1080-pixel-tall screen.
		if( (initialPos - worldCoords).magnitude <= tapTestRange ) {
			gameObject.SendMessage("OnTap", SendMessageOptions.DontRequireReceiver);
		}
	}

}
