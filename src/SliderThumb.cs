/*
 * Moves a slider thumb along its parent's x axis and reports its place as a fraction from 0 to 1.
 * Press, hold and release all convert the pointer position, clamp it to the track and send the
 * fraction to objectToNotify by message.
 */
using UnityEngine;

public class SliderThumb : MonoBehaviour {
	public GameObject objectToNotify;
	public string sliderNotificationFunctionName;
	public Vector3 zeroPoint;
	
	// Use this for initialization
	void Start () {
		// The starting local position is the left end of the track and -zeroPoint.x is the right
		// end, so the thumb must start at a negative x.
		zeroPoint = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	void SetThumbPositionByPercentage(float newPosPercent) {
		
		{
		   	// Inverse of the fraction in SetThumbPos: with zeroPoint.x = -2, 0.75 gives -2 + 0.75
		   	// * 4 = 1. This moves the thumb without sending a notification.
		   	transform.localPosition = new Vector3((zeroPoint.x + ((newPosPercent) * ((2.0f * -zeroPoint.x)))), zeroPoint.y, zeroPoint.z);
		}
		
	}
	
	void SetThumbPos(Vector3 worldPos) {
		Vector3 newPos = transform.parent.InverseTransformPoint(worldPos); // world -> parent
		// Clamps x to the track ends; y and z are pinned to the track line.
		if(newPos.x<zeroPoint.x) newPos.x = zeroPoint.x;
		if(newPos.x>-zeroPoint.x) newPos.x = -zeroPoint.x;
		newPos.y = zeroPoint.y;
		newPos.z = zeroPoint.z;
		
	   	transform.localPosition = newPos;
		
		// With zeroPoint.x = -2 and x = 1, (1 + 2) / 4 = 0.75; the two ends give 0 and 1.
		float percentage = ((newPos.x-(zeroPoint.x))/(2.0f*-zeroPoint.x));
		
		if(objectToNotify) objectToNotify.SendMessage(sliderNotificationFunctionName,percentage);
	}
	
	/// <summary>
	/// Same mapping as in LevelPackCoverAnchor, centred with half the screen height as one unit;
	/// SetThumbPos then treats the result as a world point.
	/// </summary>
	Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos) {
		pixelPos.x -= Screen.width / 2.0f;
		pixelPos.y -= Screen.height / 2.0f;
		pixelPos.x /= Screen.height / 2.0f;
		pixelPos.y /= Screen.height / 2.0f;
		return pixelPos;
	}
	
	void OnThumbPress(Vector3 worldPos) {
		SetThumbPos(ConvertPixelCoordsToWorldCoords(worldPos));
	}
	
	public void OnThumbHold(Vector3 worldPos) {
		SetThumbPos(ConvertPixelCoordsToWorldCoords(worldPos));
	}
	
	void OnThumbRelease(Vector3 worldPos) {
		SetThumbPos(ConvertPixelCoordsToWorldCoords(worldPos));
	}
}
