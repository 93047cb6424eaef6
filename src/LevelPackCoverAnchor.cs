/*
 * Lets a panel be dragged sideways. A press records both the pointer and the panel's position.
 * Each hold then moves the panel's x by the pointer's horizontal drag, clamped, and keeps y and z
 * from the press.
 */
using UnityEngine;

public class LevelPackCoverAnchor : MonoBehaviour {
	
	public float   maxOffset;
	public GameObject myThumb;
	
	private Vector3 lpcInitialPosition;
	private Vector3 lpcInitialAnchorPos;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Maps pixels to units centred on the screen, with half the screen height as one unit; on
	/// 1920x1080, x = 1500 becomes (1500 - 960) / 540 = 1.
	/// </summary>
	Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos) {
		pixelPos.x -= Screen.width / 2.0f;
		pixelPos.y -= Screen.height / 2.0f;
		pixelPos.x /= Screen.height / 2.0f;
		pixelPos.y /= Screen.height / 2.0f;
		return pixelPos;
	}
	
	void SetSliderPosition(float position) {
		Vector3 posValue = transform.position;
		// Position 0 puts the panel at x 0 and position 1 puts it at maxOffset.
		posValue.x = maxOffset * position;
		transform.position = posValue;
	}
	
	void OnLevelPackCoverPress(Vector3 pixelPos) {
		lpcInitialPosition = ConvertPixelCoordsToWorldCoords(pixelPos);
		lpcInitialAnchorPos = transform.position;
	}
	
	void OnLevelPackCoverHold(Vector3 pixelPos) {
		Vector3 newPos = ConvertPixelCoordsToWorldCoords(pixelPos);
		// Example: pressing at unit x 1 and dragging to 0 gives a displacement of 1, so the panel
		// sits one unit left of where the press found it.
		float mouseDisplacement = lpcInitialPosition.x - newPos.x;
		float newAnchorDisplacement = lpcInitialAnchorPos.x - mouseDisplacement;
		newAnchorDisplacement = Mathf.Min(0f, newAnchorDisplacement);
		// Min then Max keeps x between maxOffset and 0 when maxOffset is negative.
		newAnchorDisplacement = Mathf.Max(maxOffset, newAnchorDisplacement);
		transform.position = new Vector3(newAnchorDisplacement, lpcInitialAnchorPos.y, lpcInitialAnchorPos.z);
	}
	
	void OnLevelPackCoverRelease(Vector3 pixelPos) {
		
	}
}
