/*
 * Reacts to press, hold and release messages from InputManager. A press is accepted only while
 * idle: it swaps in the down sprite, scales the button up, plays a sound and records the start
 * point. A release restores sprite and scale and returns to idle. Unless the pointer drifted too
 * far, it also plays the release sound and forwards the release. Each phase forwards a configured
 * message name with the screen position to targetObject, and an empty name sends nothing. The
 * second-touch methods forward messages without arguments.
 */
using UnityEngine;

public class rui_instantbutton3 : MonoBehaviour {
    public enum ButtonState {
        eIdle,
        ePressed,
    };

    public string buttonDownSprite = string.Empty;
    public string buttonUpSprite = string.Empty;

    /// <summary>
    /// -1 means no sprite swap; Start replaces these only when a sprite name is given and a
    /// tk2dSprite is present.
    /// </summary>
    private int buttonDownSpriteID = -1;
    private int buttonUpSpriteID = -1;

    public string pressMessageName = string.Empty;
    public string holdMessageName = string.Empty;
    public string releaseMessageName = string.Empty;

    public string press2MessageName = string.Empty;
    public string hold2MessageName = string.Empty;
    public string release2MessageName = string.Empty;


    public AudioClip buttonPressedSound;
    public AudioClip buttonReleasedSound;

    public GameObject targetObject = null;
    private tk2dSprite sprite = null;
    /// <summary>
    /// Start turns zero into 1.1, so a pressed button grows by 10% unless another factor is set.
    /// </summary>
    public float targetScale = 0.0f;

    private Vector2 initialTouchPoint;
    private Vector2 currentTouchPoint;

    private Vector3 defaultScale;

    public bool allowInputEvenIfMovedTooFar = false;

    public ButtonState eCurrentState = ButtonState.eIdle;

    // Use this for initialization
    void Start() {
        if (targetScale == 0)
            targetScale = 1.1f;
        eCurrentState = ButtonState.eIdle;
        defaultScale = transform.localScale;

        // A zero scale would make the pressed scale zero as well, so it falls back to one.
        if (defaultScale == Vector3.zero)
            defaultScale = Vector3.one;

        sprite = GetComponent<tk2dSprite>();

        if (sprite)
        {
            if(buttonDownSprite.Length>0)
                buttonDownSpriteID = sprite.GetSpriteIdByName(buttonDownSprite);
            if(buttonUpSprite.Length>0)
                buttonUpSpriteID = sprite.GetSpriteIdByName(buttonUpSprite);

        }
            

        // Add collider if we don't have one!
        if (this.collider == null)
        {
            // InputManager finds buttons by raycast, so a collider is needed; the object must also
            // be on layer 13 to be hit.
            BoxCollider col = gameObject.AddComponent<BoxCollider>();

            // Hack the z dimension so we're not 0  (2D physics may not like this :/)

            Vector3 extents = col.extents;
            // Extents are half sizes, so the box becomes 0.4 deep along z.
            extents.z = 0.2f;
            col.extents = extents;
        }

    }

    public void HandleButtonHold(Vector3 pos3) {
        // Converting to Vector2 drops z; forwarded positions are rebuilt with z set to 0.
        Vector2 pos = pos3;
        currentTouchPoint = pos;

        if (holdMessageName.Length > 0 && targetObject && targetObject.active)
            targetObject.SendMessage(holdMessageName, new Vector3(currentTouchPoint.x, currentTouchPoint.y, 0f));
    }

    public void HandleButtonRelease(Vector3 pos3) {
        
        Vector2 pos = pos3;
        currentTouchPoint = pos;

        if (buttonReleasedSound || (targetObject && releaseMessageName.Length>0)) {

            // We have to see that we're inside the barrier that determines the cancel thingy
            Vector3 diff     = initialTouchPoint -currentTouchPoint;
            // Drift is measured as a fraction of screen height on both axes. On a 1080-pixel-high
            // screen, 86 px gives 0.0796 and passes, while 87 px gives 0.0806 and cancels the
            // release action. diff.z is always 0 because both points are Vector2.
            float xDistance  = System.Math.Abs(diff.x/Screen.height);
            float yDistance  = System.Math.Abs(diff.y/Screen.height);
            float zDistance  = System.Math.Abs(diff.z / Screen.height);
            float maxAllowedDistance = 0.08f;

            // A cancelled release skips the sound and message, but the reset below still runs.
            if (allowInputEvenIfMovedTooFar || (xDistance < maxAllowedDistance && yDistance < maxAllowedDistance && zDistance < maxAllowedDistance)) {
                SoundManager.PlayOneShot(buttonReleasedSound);

                if (releaseMessageName.Length > 0 && targetObject && targetObject.active)
                    targetObject.SendMessage(releaseMessageName, new Vector3(currentTouchPoint.x, currentTouchPoint.y, 0f));
            }
        }

        // Runs whether or not the release was accepted, so the button is idle again and can take
        // the next press.
        eCurrentState = ButtonState.eIdle;

        if(sprite && buttonUpSpriteID>=0)
        {
            sprite.spriteId = buttonUpSpriteID; 
        }

        transform.localScale = defaultScale;
    }

    public void HandleButtonPress(Vector3 pos3) {

        Vector2 pos = pos3;
        // A second press before a release is ignored, which keeps the start point of the first
        // press.
        if (eCurrentState != ButtonState.eIdle) // this is disabled
            return;

        initialTouchPoint = pos;
        currentTouchPoint = pos;
        
        if (sprite && buttonDownSpriteID>=0)
        {
            sprite.spriteId = buttonDownSpriteID;
        }

        // Scales from the stored default rather than the current scale, so the size never
        // compounds.
        transform.localScale = defaultScale * targetScale;
        SoundManager.PlayOneShot(buttonPressedSound);
        eCurrentState = ButtonState.ePressed;

        if (pressMessageName.Length > 0 && targetObject && targetObject.active)
            targetObject.SendMessage(pressMessageName, new Vector3(initialTouchPoint.x, initialTouchPoint.y, 0f));
    }
	
	public void HandleSecondTouchBegan() {
        if(press2MessageName.Length>0) targetObject.SendMessage(press2MessageName);
    }

    public void HandleSecondTouchHold() {
        // Forwards only on frames where either of the first two touches moved.
        if (Input.touches[1].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Moved) {
           if(hold2MessageName.Length>0) targetObject.SendMessage(hold2MessageName);
        }
    }

    public void HandleSecondTouchRelease() {
        if(release2MessageName.Length>0) targetObject.SendMessage(release2MessageName);
    }
	
	// Update is called once per frame
	void Update () {
	}
}
