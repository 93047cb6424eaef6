/*
 * Turns drag callbacks on the level-pack strip into scrolling on MotherBrain_LevelSelect, which
 * holds the shared scroll state. Drag start records the touch offset, and each drag frame sets the
 * position and a clamped speed. Drag end hands that speed over as momentum and sends OnTap when
 * the pointer barely moved.
 */
using UnityEngine;

public class LevelPackSelectScroller : MonoBehaviour {
	MotherBrain_LevelSelect motherBrain;
	
	Vector3 initialPos;
	public	static	bool	isDragging;
	
	void Awake() {
		isDragging = false;
		GameObject p = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = p.GetComponent<MotherBrain_LevelSelect>();
	}
	
	void Start () {
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Moves the origin to the screen centre and divides both axes by half the height, so on a
	/// 1920×1080 screen the pixel (1920, 540) becomes (1.78, 0).
	/// </summary>
	Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos) {
		pixelPos.x -= Screen.width/2f;
		pixelPos.y -= Screen.height/2f;
		
		//both axes are scaled by half the screen height
		pixelPos.x /= Screen.height/2f;
		pixelPos.y /= Screen.height/2f;
		
		return pixelPos;
	}

	float calcSpeedThisFrame(Vector3 worldCoords) {
		Vector3 oldPos = motherBrain.levelPackSelectPreviewAnchor.transform.position;
		Vector3 newPos = motherBrain.GetNewUncappedPackPreviewAnchorPos(worldCoords);
		float speed = (newPos.x - oldPos.x)/Time.deltaTime;

		speed = Mathf.Max(speed,-20.0f);
		speed = Mathf.Min(speed, 20.0f);
		
		// A zero speed on the first still frame reuses the previous speed, so one stalled frame
		// just before release does not cancel the momentum; later still frames return zero.
		if(speed == 0.0f) {
			if(motherBrain.pack_zeroFrames == 0) {
				speed = motherBrain.pack_lastSpeed;
			}
			motherBrain.pack_zeroFrames++;
		} else {
			motherBrain.pack_zeroFrames = 0;
		}
		
		return speed;
	}
	
	void OnDragStart(Vector3 worldPos) {
		isDragging = true;
		motherBrain.levelPackSelectPreviewScrollSpeed = 0.0f;
		motherBrain.pack_lastSpeed = 0.0f;
		motherBrain.pack_zeroFrames = 0;
		Vector3 wp = ConvertPixelCoordsToWorldCoords(worldPos);
		initialPos = wp;
		motherBrain.pack_initialOffset = motherBrain.levelPackSelectPreviewAnchor.transform.position - wp;
		motherBrain.SetPackScrollPos(wp);
	}
	
	public void OnDrag(Vector3 worldPos) {
		motherBrain.levelPackSelectPreviewScrollSpeed = 0.0f;
		Vector3 wp = ConvertPixelCoordsToWorldCoords(worldPos);
		motherBrain.pack_lastSpeed = calcSpeedThisFrame(wp);
		motherBrain.SetPackScrollPos(wp);
	}
	
	void OnDragEnd(Vector3 worldPos) {
		isDragging = false;
		motherBrain.levelPackSelectPreviewScrollSpeed = motherBrain.pack_lastSpeed;
		Vector3 wp = ConvertPixelCoordsToWorldCoords(worldPos);
		motherBrain.SetPackScrollPos(wp);
		
		
		// A release within 0.08 world units of where the drag started counts as a tap.
		float SIMPLE_TAP_DIST_WORLDSPACE = 0.08f;
		if( (initialPos - wp).magnitude <= SIMPLE_TAP_DIST_WORLDSPACE ) {
			gameObject.SendMessage("OnTap", SendMessageOptions.DontRequireReceiver);
		}
	}
}
