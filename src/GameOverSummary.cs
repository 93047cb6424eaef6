/*
 * Builds the end-of-level summary screen. UpdateDisplay reads the shared GameManager, rebuilds its
 * badgeFlags from difficulty, level type, bed HP, selling and doodads, and shows the matching
 * badges and messages. It then computes and displays each bonus and the total, unlocks follow-on
 * levels on a win, and logs the same Game_Over fields to Flurry and Unity Analytics. Finally it
 * submits leaderboard scores, saves score and flags through GameManager.ReportScoreForLevel, and
 * compares saved data from before and after that save to decide which reward dialogs and
 * achievements to trigger. The remaining methods forward button actions to GameManager.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class GameOverSummary : MonoBehaviour
{
	public tk2dTextMesh winOrLoseMessage;
	public tk2dTextMesh unlockedNewLevelMessage;
	public tk2dTextMesh baseScoreValue;
	public tk2dTextMesh cashBonusValue;
	public tk2dTextMesh waveBonusValue;
	public tk2dTextMesh defeatAllCreeps;
	public tk2dTextMesh defeatAllCreepsBonus;
	public tk2dTextMesh destroyAllDoodadsBonus;
	public tk2dTextMesh perfectBonus;
	public tk2dTextMesh totalValue;

	public GameObject badge_easy;
	public GameObject badge_normal;
	public GameObject badge_hard;
	public GameObject badge_creeps;
	public GameObject badge_noSale;
	public GameObject badge_obstacles;
	public GameObject badge_perfect;
	public GameObject badge_win;

	/// <summary>
	/// Assigned only inside UpdateDisplay, so the forwarding methods at the end depend on
	/// UpdateDisplay having run first.
	/// </summary>
	GameManager gameManager;

	/// <summary>
	/// Badge bits 0 to 7 describe one difficulty. UpdateDisplay later shifts them by 0, 10 or 20
	/// bits so that each difficulty has its own field in the saved per-level value.
	/// </summary>
	static uint BADGE_FLAGS_DIFFICULTY_EASY = 1 << 0;
	static uint BADGE_FLAGS_DIFFICULTY_NORMAL = 1 << 1;
	static uint BADGE_FLAGS_DIFFICULTY_HARD = 1 << 2;
	
	static uint BADGE_FLAGS_DEFEATED_ALL_CREEPS = 1 << 3;
	static uint BADGE_FLAGS_DIDNT_SELL = 1 << 4;    // endurance or doorbuster
	static uint BADGE_FLAGS_DESTROYED_ALL_DOODADS = 1 << 5;
	static uint BADGE_FLAGS_EARNED_GOLD_STAR = 1 << 6;
	
	static uint BADGE_FLAGS_YOU_WON = 1 << 7;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Every badge is hidden first, so a repeated call shows only the badges earned in the current
	/// evaluation.
	/// </summary>
	void UpdateDisplay()
	{
		badge_easy.SetActiveRecursively( false );
		badge_normal.SetActiveRecursively( false );
		badge_hard.SetActiveRecursively( false );
		badge_creeps.SetActiveRecursively( false );
		badge_noSale.SetActiveRecursively( false );
		badge_obstacles.SetActiveRecursively( false );
		badge_perfect.SetActiveRecursively( false );
		badge_win.SetActiveRecursively( false );

		// Looks up GameManager by object name once and caches it for the later calls and the
		// button handlers.
		if ( !gameManager )
		{
			GameObject go;
			go = GameObject.Find( "GameManager" );
			gameManager = go.GetComponent<GameManager>();
		}

		// Cleared before any flag is set so that bits from an earlier evaluation do not carry
		// over.
		gameManager.badgeFlags = 0;
		if ( gameManager.currentGameDifficulty == Difficulty.easy )
		{
			gameManager.badgeFlags |= BADGE_FLAGS_DIFFICULTY_EASY;
			badge_easy.SetActiveRecursively( true );
		}
		if ( gameManager.currentGameDifficulty == Difficulty.normal )
		{
			gameManager.badgeFlags |= BADGE_FLAGS_DIFFICULTY_NORMAL;
			badge_normal.SetActiveRecursively( true );
		}
		if ( gameManager.currentGameDifficulty == Difficulty.hard )
		{
			gameManager.badgeFlags |= BADGE_FLAGS_DIFFICULTY_HARD;
			badge_hard.SetActiveRecursively( true );
		}
		if ( gameManager.AllDoodadsAreDestroyed() )
		{
			gameManager.badgeFlags |= BADGE_FLAGS_DESTROYED_ALL_DOODADS;
			badge_obstacles.SetActiveRecursively( true );
		}

		int defeatAllCreepsBonusValue = 0;
		int perfectBonusValue = 0;

		// In survival, bedHP of exactly 10 earns both the defeated-all-creeps badge and its bonus.
		// A win badge needs bedHP above 0, and a gold star also needs every doodad destroyed.
		if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL )
		{
			if ( gameManager.bedHP > 0 )
			{
				badge_win.SetActiveRecursively( true );
			}
			
			if ( gameManager.bedHP == 10 )
			{
				gameManager.badgeFlags |= BADGE_FLAGS_DEFEATED_ALL_CREEPS;
				badge_creeps.SetActiveRecursively( true );
			}

			if ( gameManager.bedHP == 10 && gameManager.AllDoodadsAreDestroyed() )
			{
				gameManager.badgeFlags |= BADGE_FLAGS_EARNED_GOLD_STAR;
				badge_perfect.SetActiveRecursively( true );
				// The perfect bonus is a fixed amount for each difficulty and is not scaled by
				// 0.66 or 1.33 like the other bonuses.
				if ( gameManager.currentGameDifficulty == Difficulty.easy )
					perfectBonusValue = 75000;
				if ( gameManager.currentGameDifficulty == Difficulty.normal )
					perfectBonusValue = 100000;
				if ( gameManager.currentGameDifficulty == Difficulty.hard )
					perfectBonusValue = 150000;
			}

			// Base 40000, truncated after scaling: easy gives (int)(40000*0.66f) = 26400, hard
			// gives 53200, and normal stays at 40000.
			defeatAllCreepsBonusValue = gameManager.bedHP == 10 ? 40000 : 0;
			if ( gameManager.currentGameDifficulty == Difficulty.easy )
				defeatAllCreepsBonusValue = (int)(defeatAllCreepsBonusValue * 0.66f );
			if ( gameManager.currentGameDifficulty == Difficulty.hard )
				defeatAllCreepsBonusValue = (int)(defeatAllCreepsBonusValue * 1.33f );
			
			defeatAllCreepsBonus.text = string.Empty+defeatAllCreepsBonusValue;
			defeatAllCreepsBonus.Commit();
			
			defeatAllCreeps.text = "Defeated All Creeps";
			defeatAllCreeps.Commit();
		}
		
		// Endless and doorbuster reuse the defeat-all-creeps label and value for a "Didn't Sell"
		// bonus. Endless always shows the win badge, while doorbuster shows it only with bedHP
		// above 0.
		if ( ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS ) || ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER ) )
		{
			if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS )
			{
				badge_win.SetActiveRecursively( true );
			}
			if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER )
			{
				if ( gameManager.bedHP > 0 )
				{
					badge_win.SetActiveRecursively( true );
				}
			}

			if ( gameManager.soldSomething == false )
			{
				gameManager.badgeFlags |= BADGE_FLAGS_DIDNT_SELL;
				badge_noSale.SetActiveRecursively( true );
			}

			if ( gameManager.AllDoodadsAreDestroyed() && gameManager.soldSomething == false )
			{
				gameManager.badgeFlags |= BADGE_FLAGS_EARNED_GOLD_STAR;
				badge_perfect.SetActiveRecursively( true );
				if ( gameManager.currentGameDifficulty == Difficulty.easy )
					perfectBonusValue = 75000;
				if ( gameManager.currentGameDifficulty == Difficulty.normal )
					perfectBonusValue = 100000;
				if ( gameManager.currentGameDifficulty == Difficulty.hard )
					perfectBonusValue = 150000;
			}

			// Same 40000 base and scaling as the survival bonus, but earned by never selling
			// instead of by bed HP.
			defeatAllCreepsBonusValue = gameManager.soldSomething == false ? 40000 : 0;
			if ( gameManager.currentGameDifficulty == Difficulty.easy )
				defeatAllCreepsBonusValue = (int)(defeatAllCreepsBonusValue * 0.66f );
			if ( gameManager.currentGameDifficulty == Difficulty.hard )
				defeatAllCreepsBonusValue = (int)(defeatAllCreepsBonusValue * 1.33f );

			defeatAllCreepsBonus.text = string.Empty+defeatAllCreepsBonusValue;
			defeatAllCreepsBonus.Commit();

			defeatAllCreeps.text = "Didn't Sell";
			defeatAllCreeps.Commit();

		}
		
		// Endless always counts as a win; every other level type wins only while bedHP is above 0.
		// This sets YOU_WON, which the analytics and the first-win dialog check later.
		if ( ( ( gameManager.def.levelType != LEVEL_TYPE.LEVEL_TYPE_ENDLESS ) && ( gameManager.bedHP > 0 ) ) ||
		     ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS ) )
		{
			gameManager.badgeFlags |= BADGE_FLAGS_YOU_WON;
			winOrLoseMessage.text = "Congratulations, You Win!";
			winOrLoseMessage.Commit();
			

			//
			// Gotta check to see if we've unlocked a new level.
			//
			bool bNewLevelUnlocked = false;
			if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL )
			{
				// Have we played all the levels in the level pack yet?
				if ( gameManager.thisIsTheEditorLevel == false )
				{
					// The check index <= Length-2 keeps index+1 inside the array, so the last
					// level in a pack unlocks nothing further. For example, with 5 IDs, index 3
					// unlocks entry 4 and index 4 unlocks none.
					if ( GlobalData._currentLevelIndex <= ( GlobalData._survivalLevelIDs.Length - 2 ) )
					{
						if ( Creeps1FileIO.IsLevelUnlocked( GlobalData._survivalLevelIDs[ GlobalData._currentLevelIndex + 1 ] ) == false )
						{
							Creeps1FileIO.UnlockLevel( GlobalData._survivalLevelIDs[ GlobalData._currentLevelIndex + 1 ] );
							bNewLevelUnlocked = true;
						}
					}
				}

				// The endurance level at the current index is unlocked whenever the survival level
				// is won, including from the editor level.
				if ( GlobalData._enduranceLevelIDs != null )
				{
					// Can alway play one more. It's the same one :^)
					if ( Creeps1FileIO.IsLevelUnlocked( GlobalData._enduranceLevelIDs[ GlobalData._currentLevelIndex ] ) == false )
					{
						Creeps1FileIO.UnlockLevel( GlobalData._enduranceLevelIDs[ GlobalData._currentLevelIndex ] );
						bNewLevelUnlocked = true;
					}
				}
			}

			if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER )
			{
				// Have we played all the levels in the level pack yet?
				if ( GlobalData._currentLevelIndex <= ( GlobalData._doorbusterLevelIDs.Length - 2 ) )
				{
					if ( Creeps1FileIO.IsLevelUnlocked( GlobalData._doorbusterLevelIDs[ GlobalData._currentLevelIndex + 1 ] ) == false )
					{
						Creeps1FileIO.UnlockLevel( GlobalData._doorbusterLevelIDs[ GlobalData._currentLevelIndex + 1 ] );
						bNewLevelUnlocked = true;
					}
				}
			}

			if ( bNewLevelUnlocked )
			{
				unlockedNewLevelMessage.text = "New Level Unlocked!";
			}
			else
			{
				// Cleared explicitly so that text left over from an earlier result is not shown.
				unlockedNewLevelMessage.text = string.Empty;
			}
			unlockedNewLevelMessage.Commit();
		}
		else
		{
			winOrLoseMessage.text = "Game Over!";
			winOrLoseMessage.Commit();
			unlockedNewLevelMessage.text = string.Empty;
			unlockedNewLevelMessage.Commit();
		}

		//
		// Log Flurry Event
		//
		Dictionary<string, string> flurryDict = new Dictionary<string, string>();
		// Difficulty falls back to "Hard" for any value that is neither easy nor normal. The Unity
		// event below repeats these exact keys and values with object-typed values.
		flurryDict.Add("Won", ( gameManager.badgeFlags & BADGE_FLAGS_YOU_WON ) == 0 ? "No" : "Yes" );
		flurryDict.Add("Earned_Gold_Star", ( gameManager.badgeFlags & BADGE_FLAGS_EARNED_GOLD_STAR ) == 0 ? "No" : "Yes" );
		flurryDict.Add("Level_ID", "" + gameManager.def.levelID );
		flurryDict.Add("Level_Name", gameManager.def.name );
		flurryDict.Add("Difficulty", "" + ( gameManager.currentGameDifficulty == Difficulty.easy ? "Easy" : gameManager.currentGameDifficulty == Difficulty.normal ? "Normal" : "Hard" ) );
		flurryDict.Add("Hat", GlobalData.GetHatName(GlobalData.selectedHat) );
		flurryDict.Add("Pet", GlobalData.GetPetName(GlobalData.selectedPet) );
		flurryDict.Add("BlasterSkin", GlobalData.GetTowerSkinName( GlobalData.towerSkins[ (int)TOWER_SKINS.BLASTER ] ) );
		FlurryAgent.LogEvent( "Game_Over", flurryDict );
		//
		// Log Unity Event
		//
		UnityAnalytics.CustomEvent("Game_Over", new Dictionary<string, object>
		                           {
			{ "Won", ( gameManager.badgeFlags & BADGE_FLAGS_YOU_WON ) == 0 ? "No" : "Yes" },
			{ "Earned_Gold_Star", ( gameManager.badgeFlags & BADGE_FLAGS_EARNED_GOLD_STAR ) == 0 ? "No" : "Yes" },
			{ "Level_ID", "" + gameManager.def.levelID },
			{ "Level_Name", gameManager.def.name },
			{ "Difficulty", "" + ( gameManager.currentGameDifficulty == Difficulty.easy ? "Easy" : gameManager.currentGameDifficulty == Difficulty.normal ? "Normal" : "Hard" ) },
			{ "Hat", GlobalData.GetHatName(GlobalData.selectedHat) },
			{ "Pet", GlobalData.GetPetName(GlobalData.selectedPet) },
			{ "BlasterSkin", GlobalData.GetTowerSkinName( GlobalData.towerSkins[ (int)TOWER_SKINS.BLASTER ] ) },
		} );

		baseScoreValue.text = string.Empty+gameManager.currentScore;
		baseScoreValue.Commit();
		
		// Each coin and each spark is worth 10, so 5 coins and 3 sparks give 80. This bonus is not
		// scaled by difficulty.
		int cashBonus = ( gameManager.numCoins * 10 ) + ( gameManager.numSparks * 10 );
		cashBonusValue.text = string.Empty+cashBonus;
		cashBonusValue.Commit();
		
		// For example, wave 12 gives 12000 on normal, (int)(12000*0.66f) = 7920 on easy, and 15960
		// on hard.
		int waveBonus = ( gameManager.currentWave * 1000 );
		if ( gameManager.currentGameDifficulty == Difficulty.easy )
			waveBonus = (int)( waveBonus * 0.66f );
		if ( gameManager.currentGameDifficulty == Difficulty.hard )
			waveBonus = (int)( waveBonus * 1.33f );
		waveBonusValue.text = string.Empty+waveBonus;
		waveBonusValue.Commit();
		
		// Base 60000 becomes 39600 on easy and 79800 on hard.
		int destroyAllDoodadsBonusValue = gameManager.AllDoodadsAreDestroyed() ? 60000 : 0;
		if ( gameManager.currentGameDifficulty == Difficulty.easy )
			destroyAllDoodadsBonusValue = (int)( destroyAllDoodadsBonusValue * 0.66f );
		if ( gameManager.currentGameDifficulty == Difficulty.hard )
			destroyAllDoodadsBonusValue = (int)( destroyAllDoodadsBonusValue * 1.33f );
		destroyAllDoodadsBonus.text = string.Empty + destroyAllDoodadsBonusValue;
		destroyAllDoodadsBonus.Commit();

		perfectBonus.text = string.Empty + perfectBonusValue;
		perfectBonus.Commit();
		
		// The same total is shown on screen, submitted to the leaderboard and saved for the level.
		int totalValueVal = gameManager.currentScore + cashBonus + waveBonus + defeatAllCreepsBonusValue + destroyAllDoodadsBonusValue + perfectBonusValue;
		totalValue.text = string.Empty+totalValueVal;
		totalValue.Commit();

		// A local copy is shifted so that the saved per-level value keeps each difficulty's badges
		// apart: a normal-mode YOU_WON (bit 7) is stored at bit 17 and a hard-mode one at bit 27.
		// gameManager.badgeFlags itself stays unshifted.
		uint badgeFlags = gameManager.badgeFlags;
		if ( gameManager.currentGameDifficulty == Difficulty.normal )
			badgeFlags <<= 10;
		if ( gameManager.currentGameDifficulty == Difficulty.hard )
			badgeFlags <<= 20;

		// The leaderboard is chosen by level type, and nothing is submitted while Google Play is
		// not connected.
		if ( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED )
		{
			if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_SURVIVAL )
				GooglePlayManager.instance.submitScore( "leaderboard_survival", totalValueVal );
			else if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_ENDLESS )
				GooglePlayManager.instance.submitScore( "leaderboard_endurance", totalValueVal );
			else if ( gameManager.def.levelType == LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER )
				GooglePlayManager.instance.submitScore( "leaderboard_doorbuster", totalValueVal );
		}

		// The gold-star total and this level's saved flags are read before ReportScoreForLevel
		// saves, so the code below can tell what the save changed.
		int gsBeforeCount = Creeps1FileIO.GetGrandTotalGoldStars( false );
		uint Savedbadge_previousAchievement = Creeps1FileIO.GetBadgeFlagsForLevel( gameManager.def.levelID );
		
		gameManager.ReportScoreForLevel( gameManager.def.levelID, totalValueVal, badgeFlags );

		int gsAfterCount = Creeps1FileIO.GetGrandTotalGoldStars( false );

		// Find the dialogs shown for earned bonuses
		GameObject common = GameObject.Find("_GameCommonManager");
		GameCommonManager commonManager = common.GetComponent<GameCommonManager>();

		// was a star awarded?
		if( gsBeforeCount != gsAfterCount )
		{
			commonManager.starBonusCookieDialog.SetActive(true);
		}
		
		// did you win the level?
		if ( (gameManager.badgeFlags & BADGE_FLAGS_YOU_WON) != 0 )
		{
			// The saved flags are shifted back by the same amount used when saving, so bit 7 is
			// the stored win for the current difficulty. Higher fields that stay after the shift
			// do not affect the bit-7 test.
			if ( gameManager.currentGameDifficulty == Difficulty.normal )
				Savedbadge_previousAchievement >>= 10;
			if ( gameManager.currentGameDifficulty == Difficulty.hard )
				Savedbadge_previousAchievement >>= 20;

			// The win dialog appears only the first time this level is won on this difficulty.
			if ( ( Savedbadge_previousAchievement & BADGE_FLAGS_YOU_WON ) == 0 )
			{
				commonManager.winBonusCookieDialog.SetActive(true);
			}
		}

		if ( gsBeforeCount != gsAfterCount )
		{
			if ( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED )
			{
				GooglePlayManager.instance.submitScore( "leaderboard_gold_stars", gsAfterCount );

				// if it's one star, you earned "One For The Road"
				if ( gsAfterCount == 1 )
				{
					GooglePlayManager.instance.reportAchievement( "achievement_one_for_the_road" );
				}

				// Each new star adds one step to every star-count achievement.
				GooglePlayManager.instance.incrementAchievement( "achievement_super_star", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_marshal", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_sheriff", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_deputy", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_its_full_of_stars", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_obsessed", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_a_mile_a_minute", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_over_the_hill", 1 );
				GooglePlayManager.instance.incrementAchievement( "achievement_the_perfect_10", 1 );
			}
		}
	}

	void QuitGame()
	{
		gameManager.QuitGame();
	}

	void ShowGameCenterLeaderboard()
	{
		gameManager.ShowGameCenterLeaderboard();
	}

	void RestartLevel()
	{
		gameManager.RestartLevel();
	}
}
