/*
 * Fills the help screen's statistics labels once, in Start, from totals read through
 * Creeps1FileIO, committing each tk2dTextMesh after setting its text so the mesh is rebuilt. It
 * then walks every pairing of level type and tileset, counting the matching entries of
 * GlobalData.levelDefs and summing them.
 */
using UnityEngine;

public class HelpStats : MonoBehaviour {
	// -------------------------------------------------------------------------
	// PUBLIC INSTANCE VARIABLES
	// -------------------------------------------------------------------------
	public	tk2dTextMesh	goldStarsText;
	public	tk2dTextMesh	creepsDefeatedText;
	public	tk2dTextMesh	bossesDefeatedText;
	public	tk2dTextMesh	terrainDestroyedText;
	public	tk2dTextMesh	towersBuiltText;
	public	tk2dTextMesh	towersSoldText;
	public	tk2dTextMesh	towersUpgradedText;
	public	tk2dTextMesh	sparksCollectedText;


	// -------------------------------------------------------------------------
	// PRIVATE INSTANCE METHODS
	// -------------------------------------------------------------------------
	void Start () {
		int totalStarsInGame		= Creeps1FileIO.GetGrandTotalGoldStars(true);
		int totalCollectedGoldStars	= Creeps1FileIO.GetGrandTotalGoldStars(false);
		// The denominator is three times the total fetched with true, so 17 collected against a
		// total of 10 shows "17/30". The leading empty string makes each + a string concatenation.
		goldStarsText.text = "" + totalCollectedGoldStars + "/" + totalStarsInGame * 3;
		goldStarsText.Commit();
		
		creepsDefeatedText.text = "" + Creeps1FileIO.GetCreepsKilled();
		creepsDefeatedText.Commit();
		
		bossesDefeatedText.text = "" + Creeps1FileIO.GetBossesKilled();
		bossesDefeatedText.Commit();
		
		terrainDestroyedText.text = "" + Creeps1FileIO.GetTerrainDestroyed();
		terrainDestroyedText.Commit();
		
		towersBuiltText.text = "" + Creeps1FileIO.GetTowersBuilt();
		towersBuiltText.Commit();
		
		towersSoldText.text = "" + Creeps1FileIO.GetTowersSold();
		towersSoldText.Commit();
		
		towersUpgradedText.text = "" + Creeps1FileIO.GetTowerUpgrades();
		towersUpgradedText.Commit();
		
		sparksCollectedText.text = "" + Creeps1FileIO.GetSparksCollected();
		sparksCollectedText.Commit();

		DumpLevelTypeStats();
	}
	
	int GetTotalNumLevelsOfType(LEVEL_TYPE type, Tileset tileset) {
		int	numLevelsOfType = 0;
		for(int i=0;i<GlobalData.levelDefs.Length;i++) {
			// Null entries and entries with a null or empty name are skipped, so only named
			// definitions with both the requested type and the requested tileset are counted.
			if( GlobalData.levelDefs[i] != null &&
				GlobalData.levelDefs[i].name != null &&
				GlobalData.levelDefs[i].name.Length > 0 &&
				GlobalData.levelDefs[i].levelType == type &&
				GlobalData.levelDefs[i].tileset == tileset) {
				numLevelsOfType++;
			}
		}
		return numLevelsOfType;
	}
	
	void DumpLevelTypeStats() {
		int numLevelsOfType;
		int totalLevels = 0;
		// Casts the integers 0 to 2 to LEVEL_TYPE and 0 to 12 to Tileset, covering 39
		// combinations.
		for(int ctr=0;ctr<3;ctr++) {
			for(int tctr=0;tctr<13;tctr++) {
				numLevelsOfType = GetTotalNumLevelsOfType((LEVEL_TYPE)ctr,(Tileset)tctr);
				totalLevels += numLevelsOfType;
			}
		}
	}

	void Update () {
	}
}
