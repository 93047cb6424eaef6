/*
 * Turns the mouse or first touch into press, hold and release messages for one button at a time.
 * Each frame, Update sorts the pointer into one of these phases. On a press it raycasts from
 * viewCamera and keeps the hit object in buttonObj, but only if that object carries
 * rui_instantbutton3. Later holds and the release go to that same object without another raycast,
 * so a button keeps getting updates after the pointer slides off it.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    public Camera viewCamera;

    public GameObject buttonObj;

	// Use this for initialization
	void Start () {
        // Starts with nothing captured; a press that hits a button sets this and that button's
        // release clears it.
        buttonObj = null;

        if(viewCamera == null)
        {
            // Try and find a camera in the transform parents
            Transform t = transform;
            // Walks up the parent chain until an object with a camera is found or the chain ends,
            // so a camera above this object is used in preference to Camera.main.
            while (t && t.camera == null)
            {
                t = t.parent;
            }

            if (t && t.camera != null)
                viewCamera = t.camera;

            // Else, hope it's a regular parentless camera
            if (viewCamera == null)
                viewCamera = Camera.main;
        }
	}

    void Awake()
    {
        
    }

    void Update()
    {
        // Is there a touch event expiring this frame?
        int iTouchForFrame = 0;

        // Capture the touch for this frame
        if(Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            // Codes: 1 press, 2 hold, 3 release. The checks run in this order, so a frame where
            // the button went down counts as a press even though GetMouseButton is also true on
            // that frame.
            iTouchForFrame = 1;
        }
        else if (Input.GetMouseButton(0) || Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary))
        {
            iTouchForFrame = 2;
        }
        else if (Input.GetMouseButtonUp(0) || Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended))
        {
            iTouchForFrame = 3;
        }

        // If no touch, early out

        if (iTouchForFrame == 0)
            return;
       
       
        // Touch a button?
        if (iTouchForFrame == 1) {
            // Find out if we pressed one of these buttons now!
            Ray r = viewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A press that finds no button ends any capture left from before.
            buttonObj = null;
        
            // Only colliders on layer 13 can be hit, and the huge distance leaves the ray
            // effectively unlimited.
            if (Physics.Raycast(r, out hit, 100000000f, 1 << 13))
            {
                buttonObj = hit.collider.gameObject;

                // Yup we found a button!
                rui_instantbutton3 iBut = buttonObj.GetComponent<rui_instantbutton3>();
                if (iBut != null) {
                    // The screen position sent here becomes the button's start point for its
                    // release distance check.
                    buttonObj.SendMessage("HandleButtonPress", Input.mousePosition);
                }
                // nope,no button
                else {
                    buttonObj = null; 
                }
            } 
        }
        // Hold 
        else if (buttonObj && buttonObj.activeSelf && iTouchForFrame == 2) {
            // Yup we found a button, let's send an update to it!
                rui_instantbutton3 iBut = buttonObj.GetComponent<rui_instantbutton3>();
                if (iBut != null) {
                    buttonObj.SendMessage("HandleButtonHold", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
                }

        }
        // Release 
        else if (buttonObj && buttonObj.activeSelf && iTouchForFrame == 3)
        {
            // Yup we found a button, let's send an update to it!
            rui_instantbutton3 iBut = buttonObj.GetComponent<rui_instantbutton3>();
            if (iBut != null)
            {
                buttonObj.SendMessage("HandleButtonRelease", Input.mousePosition, SendMessageOptions.DontRequireReceiver);
                // Cleared only when the object still has the button component, which ends the
                // capture until the next press.
                buttonObj = null;
            }
        }         
    }
}
