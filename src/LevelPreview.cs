/*
 * On tap, looks up this preview's level ID in the GlobalData list for the current level type. Only
 * if that level is unlocked does it clear the resume flag, record the index and open the
 * difficulty dialog.
 */
using UnityEngine;

public class LevelPreview : MonoBehaviour {
	public int levelIndex;
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnTap() {
		bool isUnlocked = false;
		if(GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL) {
			isUnlocked = Creeps1FileIO.IsLevelUnlocked(GlobalData._survivalLevelIDs[levelIndex]);
		}
		if(GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS) {
			isUnlocked = Creeps1FileIO.IsLevelUnlocked(GlobalData._enduranceLevelIDs[levelIndex]);
		}
		if(GlobalData._currentLevelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER) {
			isUnlocked = Creeps1FileIO.IsLevelUnlocked(GlobalData._doorbusterLevelIDs[levelIndex]);
		}
			
		if(isUnlocked) {
			GlobalData._resumeGIP = false;
			GlobalData._currentLevelIndex = levelIndex;
			GlobalData._motherBrainLevelSelect.chooseDifficultyDialog.SetActiveRecursively(true);
		}
	}
}
