/*
 * Shows one help screen at a time from helpScreens, starting at the first, and steps forward or
 * back with wraparound. OpenMainMenu loads the main menu scene.
 */
using UnityEngine;

public class MotherBrain_Help : MonoBehaviour {
	// -------------------------------------------------------------------------
	// PUBLIC INSTANCE VARIABLES
	// -------------------------------------------------------------------------
	public GameObject[] helpScreens;
	public int currentHelpScreenIndex;
	public Camera mainCamera;


	// -------------------------------------------------------------------------
	// PRIVATE INSTANCE METHODS
	// -------------------------------------------------------------------------
	void ShowHelpScreen(int helpScreenIndex) {
		// An index past the end leaves the current screens untouched. Otherwise all screens are
		// deactivated before the chosen one is activated.
		if(helpScreenIndex>=helpScreens.Length) {
			return;
		}

		for(int i=0;i<helpScreens.Length;i++) {
			helpScreens[i].SetActiveRecursively(false);
		}
		helpScreens[helpScreenIndex].SetActiveRecursively(true);
	}

	void Start() {
		currentHelpScreenIndex = 0;
		ShowHelpScreen(currentHelpScreenIndex);
	}

	void Update() {
	}

	void OpenMainMenu() {
		Application.LoadLevel("MainMenuScene");
	}

	void HelpNext() {
		currentHelpScreenIndex++;
		// Wraps in both directions: with four screens, HelpNext from the last shows index 0, and
		// HelpPrev from index 0 shows index 3.
		if(currentHelpScreenIndex>=helpScreens.Length) {
			currentHelpScreenIndex = 0;
		}
		ShowHelpScreen(currentHelpScreenIndex);
	}
	void HelpPrev() {
		currentHelpScreenIndex--;
		if(currentHelpScreenIndex<0) {
			currentHelpScreenIndex = helpScreens.Length - 1;
		}
		ShowHelpScreen(currentHelpScreenIndex);
	}
}
