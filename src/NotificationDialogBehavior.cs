/*
 * Shows a text for a set time. Show activates the object and its children, then sets and commits
 * the text on the child named Text. It also starts a countdown, and Update deactivates the whole
 * hierarchy when that countdown runs out.
 */
using UnityEngine;

public class NotificationDialogBehavior : MonoBehaviour {
	
	private tk2dTextMesh myText;
	
	public float fSecondsToShow;
	// Use this for initialization
	void Awake () {	
		// With no time left, an object that starts active hides itself on its first Update.
		fSecondsToShow = 0.0f;
		
		GameObject textObject = gameObject.transform.FindChild("Text").gameObject;
		myText = textObject.GetComponent<tk2dTextMesh>();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
		fSecondsToShow -= Time.deltaTime;
		
		if(fSecondsToShow <= 0.0f) {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void Show(string sNewText, float fSeconds) {
		gameObject.SetActiveRecursively(true);
		myText.text = sNewText;
		myText.Commit();		
		fSecondsToShow = fSeconds;
	}
}
