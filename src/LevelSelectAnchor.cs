/*
 * Keeps the level-select info panel in step with whichever level the scrolling anchor sits over.
 * Each frame Update turns the anchor's x position into a display index. Only when that index
 * changes does UpdateDisplayText look up the level, set the name, mode and score texts on the
 * shared MotherBrain_LevelSelect, and rebuild the defence icons and the three per-difficulty badge
 * rows. The icon and badge groups are static, so each rebuild destroys the previous group before
 * making a new one, and only one set exists at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectAnchor : MonoBehaviour {
	public int currentDisplayIndex;

	private MotherBrain_LevelSelect motherBrain;
	
	/// <summary>
	/// Static and shared by all instances; it is parented to the anchor's parent, so it does not
	/// follow the anchor's own movement.
	/// </summary>
	static GameObject buildIconGroup = null;
	
	static GameObject easyBadgesGroup = null;
	static GameObject normalBadgesGroup = null;
	static GameObject hardBadgesGroup = null;
	
	/// <summary>
	/// Bit flags for one difficulty's badge field. Stored flags pack one such field per difficulty,
	/// 10 bits apart, and these masks are tested only after the wanted field has been shifted down
	/// to bit 0.
	/// </summary>
	static uint BADGE_FLAGS_DIFFICULTY_EASY			= (1 << 0);
	static uint BADGE_FLAGS_DIFFICULTY_NORMAL 		= (1 << 1);
	static uint BADGE_FLAGS_DIFFICULTY_HARD			= (1 << 2);
	
	static uint BADGE_FLAGS_DEFEATED_ALL_CREEPS		= (1 << 3);
	static uint BADGE_FLAGS_DIDNT_SELL 				= (1 << 4);
	static uint BADGE_FLAGS_DESTROYED_ALL_DOODADS	= (1 << 5);
	static uint BADGE_FLAGS_EARNED_GOLD_STAR		= (1 << 6);
	static uint BADGE_FLAGS_YOU_WON					= (1 << 7);

	void Awake() {
		currentDisplayIndex = 0;
	}
	
	// Use this for initialization
	void Start () {
		// Found by object name; this must happen before UpdateDisplayText, which writes every text
		// through motherBrain.
		GameObject brainObj = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = brainObj.GetComponent<MotherBrain_LevelSelect>();
		
		// Shows index 0, set in Awake, before the first Update runs.
		UpdateDisplayText();
	}

	public int CalcClosestDisplayIndex() {
		float squareWidth = GameTile.Z_SCALE * (GameTile.PREVIEW_TILECOUNT_WIDTH+2);
		// Each level takes squareWidth = 0.125 * 14 = 1.75 units, and the half-width offset picks
		// the nearest slot: x = 0 gives 0.5, so index 0; x = -0.875 gives 1.0, so index 1; x =
		// -2.625 gives 2.0, so index 2.
		float result = -(this.transform.position.x - (squareWidth / 2f)) / squareWidth;
		// Scrolling before the first level gives a negative value, which is clamped to 0; the cast
		// then truncates toward zero.
		result = Mathf.Max(result, 0f);
		return (int)result;
	}
	
	private void UpdateDisplayText() {
		int[] levelIDs = GlobalData.GetCurrentLevelIDArray();
		// The display index maps into the current level ID array, which must hold an entry for
		// every index Update can produce.
		int currentLevelID = levelIDs[currentDisplayIndex];
		LevelDef def = GlobalData.levelDefs[currentLevelID];
		
		this.motherBrain.textLevelName.text = "\"" + def.name + "\"";
		if (def.levelType == LEVEL_TYPE.LEVEL_TYPE_NORMAL) {
			this.motherBrain.textLevelName.text += ": " + def.numWaves + " Waves";
		}
		this.motherBrain.textLevelName.Commit();
		
		//Everything default off here
		this.motherBrain.textGameTypeSurvival.gameObject.SetActiveRecursively(false);
		this.motherBrain.textGameTypeEndurance.gameObject.SetActiveRecursively(false);
		this.motherBrain.textGameTypeDoorbuster.gameObject.SetActiveRecursively(false);
		
		//Go and turn the one we need back on...
		switch (def.levelType) {
			// Level types not listed here leave all three mode labels hidden.
			case LEVEL_TYPE.LEVEL_TYPE_NORMAL:
				this.motherBrain.textGameTypeSurvival.gameObject.SetActiveRecursively(true);
				break;
			
			case LEVEL_TYPE.LEVEL_TYPE_ENDLESS:
				this.motherBrain.textGameTypeEndurance.gameObject.SetActiveRecursively(true);
				break;
			
			case LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER:
				this.motherBrain.textGameTypeDoorbuster.gameObject.SetActiveRecursively(true);
				break;
		}
		
		int myHighScore = Creeps1FileIO.GetHighScoreForLevel(currentLevelID);
		// A score of zero or below hides the label entirely.
		if(myHighScore > 0) {
			this.motherBrain.textHighScore.gameObject.SetActiveRecursively(true);
			this.motherBrain.textHighScore.text = "Best Score: " + myHighScore;
			this.motherBrain.textHighScore.Commit();
		} else {
			this.motherBrain.textHighScore.gameObject.SetActiveRecursively(false);
		}
		
		//Icons!
		CreateAvailableDefenseIcons(def);
		
		// Each call reads the same stored flags but a different 10-bit field, and replaces its own
		// static group through the ref.
		CreateBadges(currentLevelID, Difficulty.easy, ref easyBadgesGroup);
		CreateBadges(currentLevelID, Difficulty.normal, ref normalBadgesGroup);
		CreateBadges(currentLevelID, Difficulty.hard, ref hardBadgesGroup);
	}
	
	/// <summary>
	/// The order of the checks below fixes the left-to-right order of the icons.
	/// </summary>
	void CreateAvailableDefenseIcons(LevelDef def) {
		List<TowerType> availableDefenses = new List<TowerType>();
		if (def.enableBlaster) {
			availableDefenses.Add(TowerType.Blaster);
		}
		if (def.enableGlue) {
			availableDefenses.Add(TowerType.Glue);
		}
		if (def.enableBoomerang) {
			availableDefenses.Add(TowerType.Boomerang);
		}
		if (def.enableShuriken) {
			availableDefenses.Add(TowerType.Shuriken);
		}
		if (def.enableFlashlight) {
			availableDefenses.Add(TowerType.Flashlight);
		}
		if (def.enableBattery) {
			availableDefenses.Add(TowerType.Battery);
		}
		if (def.enableCrossbow) {
			availableDefenses.Add(TowerType.Crossbow);
		}
		
		if (def.enablePotOGold) {
			availableDefenses.Add(TowerType.PotOGold);
		}
		if (def.enableJackOBlaster) {
			availableDefenses.Add(TowerType.JackOBlaster);
		}
		if (def.enableUFO) {
			availableDefenses.Add(TowerType.UFO);
		}
		if (def.enableSpider) {
			availableDefenses.Add(TowerType.Spider);
		}
		if (def.enableWhirlwind) {
			availableDefenses.Add(TowerType.Whirlwind);
		}
		if (def.enableOil) {
			availableDefenses.Add(TowerType.Oil);
		}
		if (def.enablePiggyBank) {
			availableDefenses.Add(TowerType.PiggyBank);
		}
		if (def.enablePunchingGlove) {
			availableDefenses.Add(TowerType.PunchingGlove);
		}
		
		//blow away any existing group
		if(buildIconGroup) {
			// The static field is the only handle to the previous level's icons, so they are
			// destroyed here before new ones are built.
			GameObject.DestroyObject(buildIconGroup);
			buildIconGroup = null;
		}
		//Create it
		buildIconGroup = new GameObject ("AvailableDefensesGroup");
		buildIconGroup.transform.parent = this.transform.parent;
		
		//Now loop through an add new ones
		float defaultSpacing = 2.0f * (0.125f + this.motherBrain.iconSpacing);
		float dynamicSpacing = (availableDefenses.Count>0)
								? this.motherBrain.iconSpan / availableDefenses.Count
								: defaultSpacing;
		float finalSpacing = Mathf.Min(dynamicSpacing, defaultSpacing);
		// Centres the row on the group origin: 3 icons at spacing 0.5 start at -0.5 and sit at
		// -0.5, 0 and 0.5.
		float startX = -((availableDefenses.Count-1) / 2f) * finalSpacing;
		
		for (int i=0; i < availableDefenses.Count; i++) {
			GameObject icon = (GameObject) GameObject.Instantiate(this.motherBrain.genericBuildIconSpritePrefab.gameObject);
			icon.transform.parent = buildIconGroup.transform;
			icon.transform.Translate(startX + i * finalSpacing, 0f, 0f);
			tk2dSprite spr = icon.GetComponent<tk2dSprite>();
			// towerBuildIconSpriteNames is indexed by the TowerType value, so its entries must
			// follow the enum order.
			spr.spriteId = spr.GetSpriteIdByName(this.motherBrain.towerBuildIconSpriteNames[(int)availableDefenses[i]]);
		}
		buildIconGroup.transform.Translate(0, -0.8128326f, -1.2f);
		// The scale is set after the icons are placed, so it scales their spacing along with the
		// sprites.
		buildIconGroup.transform.localScale = new Vector3(this.motherBrain.adScale, this.motherBrain.adScale, this.motherBrain.adScale);
	}
	
	/// <summary>
	/// Returns a fixed flag set, ignoring levelID, in the packed layout that CreateBadges reads:
	/// the easy field in bits 0–9, normal shifted to bits 10–19, hard to bits 20–29.
	/// </summary>
	uint GetBadgeFlags(int levelID) {
		uint easyFlags = BADGE_FLAGS_DIFFICULTY_EASY|BADGE_FLAGS_DEFEATED_ALL_CREEPS|BADGE_FLAGS_DESTROYED_ALL_DOODADS|BADGE_FLAGS_EARNED_GOLD_STAR|BADGE_FLAGS_YOU_WON;
		uint normalFlags = BADGE_FLAGS_DIFFICULTY_NORMAL|BADGE_FLAGS_DIDNT_SELL|BADGE_FLAGS_DESTROYED_ALL_DOODADS|BADGE_FLAGS_YOU_WON;
		normalFlags <<= 10;
		uint hardFlags = BADGE_FLAGS_DIFFICULTY_HARD|BADGE_FLAGS_YOU_WON;
		hardFlags <<= 20;
		uint allFlags = easyFlags | normalFlags | hardFlags;
		return allFlags;
	}
	
	/// <summary>
	/// Places one badge at slot * spacing within parentGroup and resets the sprite scale to 1; the
	/// caller centres the whole group afterwards.
	/// </summary>
	void CreateBadge(GameObject parentGroup, int slot, string iconName) {
		float finalSpacing = 2.0f * (0.125f + this.motherBrain.iconSpacing);
		GameObject icon = (GameObject) GameObject.Instantiate(this.motherBrain.genericBuildIconSpritePrefab.gameObject);
		icon.transform.parent = parentGroup.transform;
		icon.transform.Translate(slot * finalSpacing, 0f, 0f);
		tk2dSprite spr = icon.GetComponent<tk2dSprite>();
		spr.spriteId = spr.GetSpriteIdByName(iconName);
		spr.scale = new Vector3(1f, 1f, 1f);
	}
	
	void CreateBadges(int levelID, Difficulty difficulty, ref GameObject badgesGroup) {
		string groupName = "WTF";
		// All three difficulties share this one stored value. The switch shifts the wanted field
		// down to bit 0 so the same masks work for each, and because the masks only reach bit 7,
		// fields left above it are never read.
		uint levelFlags = Creeps1FileIO.GetBadgeFlagsForLevel(levelID);
		
		float yPosOffset = 0f;
		float zPosOffset = 0f;
		
		switch (difficulty) {
		case Difficulty.easy:
			groupName = "BadgeGroup_Easy";
			break;
		case Difficulty.normal:
			groupName = "BadgeGroup_Normal";
			// Example: a stored value of (DIFFICULTY_NORMAL | YOU_WON) << 10 becomes bits 1 and 7
			// after this shift, giving badgeNormal on the left and badgeWin on the right.
			levelFlags >>= 10;
			// Each harder row is moved a further 0.15 down on y and 0.01 nearer in z.
			yPosOffset = -0.15f;
			zPosOffset = -0.01f;
			break;
		case Difficulty.hard:
		default:
			groupName = "BadgeGroup_Hard";
			levelFlags >>= 20;
			yPosOffset = -0.30f;
			zPosOffset = -0.02f;
			break;
		}
		
		//blow away any existing group
		if (badgesGroup) {
			// Destroys the previous row for this difficulty; the ref parameter then receives the
			// new group, so the static field always holds the current one.
			GameObject.DestroyObject(badgesGroup);
		}
		
		//Create it
		badgesGroup = new GameObject(groupName);
		badgesGroup.transform.parent = this.transform.parent;
		
		GameObject badgeGroupLeft = new GameObject("Badges_Left");
		badgeGroupLeft.transform.parent = badgesGroup.transform;
		GameObject badgeGroupRight = new GameObject("Badges_Right");
		badgeGroupRight.transform.parent = badgesGroup.transform;
		
		//Now loop through and add new ones
		int leftSlot = 0;
		// The left group holds difficulty, creep and no-sell badges, and the right group holds
		// obstacle, perfect and win badges; each packs from slot 0 with no gaps for missing
		// badges.
		if ( (levelFlags & BADGE_FLAGS_DIFFICULTY_EASY) != 0 ) {
			CreateBadge(badgeGroupLeft, leftSlot, "badgeEasy");
			leftSlot++;
		}
		if ( (levelFlags & BADGE_FLAGS_DIFFICULTY_NORMAL) != 0 ) {
			CreateBadge(badgeGroupLeft, leftSlot, "badgeNormal");
			leftSlot++;
		}
		if ( (levelFlags & BADGE_FLAGS_DIFFICULTY_HARD) != 0 ) {
			CreateBadge(badgeGroupLeft, leftSlot, "badgeHard");
			leftSlot++;
		}
		
		if ( (levelFlags & BADGE_FLAGS_DEFEATED_ALL_CREEPS) != 0 ) {
			CreateBadge(badgeGroupLeft, leftSlot, "badgeCreeps");
			leftSlot++;
		}
		
		if ( (levelFlags & BADGE_FLAGS_DIDNT_SELL) != 0 ) {
			CreateBadge(badgeGroupLeft, leftSlot, "badgeSell");
			leftSlot++;
		}
		
		int rightSlot = 0;
		if ( (levelFlags & BADGE_FLAGS_DESTROYED_ALL_DOODADS) != 0 ) {
			CreateBadge(badgeGroupRight, rightSlot, "badgeObstacles");
			rightSlot++;
		}
		
		if ( (levelFlags & BADGE_FLAGS_EARNED_GOLD_STAR) != 0 ) {
			CreateBadge(badgeGroupRight, rightSlot, "badgePerfect");
			rightSlot++;
		}
		
		if ( (levelFlags & BADGE_FLAGS_YOU_WON) != 0 ) {
			CreateBadge(badgeGroupRight, rightSlot, "badgeWin");
			rightSlot++;
		}
		
		float finalSpacing = 2.0f * (0.125f + this.motherBrain.iconSpacing);
		// Same centring as the defence icons: 2 left badges at spacing 0.5 start at -0.25, so
		// their midpoint lands at -1.05.
		float leftStartX = -((leftSlot-1) / 2f) * finalSpacing;
		badgeGroupLeft.transform.Translate(-1.05f + leftStartX, 0.83f, 0f);
		
		float rightStartX = -((rightSlot-1) / 2f) * finalSpacing;
		// The right row centres on 1.05 - 0.09 = 0.96.
		badgeGroupRight.transform.Translate(1.05f + rightStartX - 0.09f, 0.83f, 0f);
		
		badgesGroup.transform.Translate(0f, yPosOffset, -0.7f + zPosOffset);
	}
	
	/// <summary>
	/// Polls the anchor position every frame but rebuilds texts, icons and badges only when the
	/// nearest index changes.
	/// </summary>
	void Update () {
		int newDisplayIndex = this.CalcClosestDisplayIndex();
		if (this.currentDisplayIndex != newDisplayIndex) {
			this.currentDisplayIndex = newDisplayIndex;
			this.UpdateDisplayText();
		}
	}
}
