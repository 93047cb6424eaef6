/*
 * Rescales its transform every frame from the camera's aspect and orthographic size, with the
 * aspect capped at maxRatioW/maxRatioH. It stretches either uniformly or with a separate vertical
 * ratio, optionally shifting the object to keep its top edge aligned.
 */
using UnityEngine;

public class StretchToFill : MonoBehaviour 
{

	public Camera gameCamera;
	
	public float nativePixelsWide;
	public float nativePixelsHigh;
	
	public float maxRatioW;
	public float maxRatioH;
	
	public bool uniformStretch;
	public bool alignToTopEdge;
	
	public bool fillScreenTopToBottom;
	
	void Stretch () 
	{
		float vertRatio = fillScreenTopToBottom ? 1.0f : 640.0f/nativePixelsHigh;
		
		float currentRatio = Mathf.Min( gameCamera.aspect, maxRatioW/maxRatioH );
		
		// For example, aspect 1.5 (under the cap), nativePixelsWide 960 and orthographicSize 1
		// give 1.5*640/960 = 1.0.
		float horzRatio = currentRatio*640.0f/nativePixelsWide*gameCamera.orthographicSize;
		
		
		if( uniformStretch )
		{
			transform.localScale = new Vector3( horzRatio, horzRatio, 1.0f );
		}
		else
		{
			transform.localScale = new Vector3( horzRatio, vertRatio , 1.0f );
			
			if(alignToTopEdge)
			{
				// Sets y to 1 - vertRatio, e.g. 0.2 when vertRatio is 0.8.
				transform.localPosition = new Vector3( 0, 1.0f-vertRatio, transform.localPosition.z );
			}
		}

		
		
	}
	
	void Start()
	{
		if( gameCamera == null )
		{
			gameCamera = (Camera)FindObjectOfType( typeof(Camera) );
		}
		
		Stretch();
	}
	
	// Update is called once per frame
	void Update () 
	{
		Stretch();
	}
}
