/*
 * Runs the main menu: it shows and hides its dialogs, picks between starting fresh and resuming,
 * and opens the leaderboard and achievements after checking the connection. Start sets the screen
 * from saved state: the resume button, the SFX icon, and the one-time What's New dialog after a
 * version change. Resuming reads the saved level ID, maps its tileset to a themed game scene
 * through GlobalData._sceneToLoad, and then goes through the loading screen. The cheat region
 * changes saved currency, purchases, level locks and scores directly through Creeps1FileIO.
 */
using UnityEngine;
using System.IO;



public class MotherBrain_MainMenu : MonoBehaviour
{
	public GameObject creditsDialog;
	public GameObject areYouSureDialog;
	public GameObject sfxButtonNoSmokingSprite;
	public GameObject resumeButton;
	public GameObject whatsNewDialog;
	public GameObject settingsMenuDialog;

	
///////////////////////////////////////////////////////////////////////////////////

	void ShowCredits()
	{
		creditsDialog.SetActiveRecursively(true);
	}

///////////////////////////////////////////////////////////////////////////////////
	
	void HideCredits()
	{
		creditsDialog.SetActiveRecursively(false);
	}

///////////////////////////////////////////////////////////////////////////////////

	void ShowAreYouSure()
	{
		areYouSureDialog.SetActive(true);
	}

///////////////////////////////////////////////////////////////////////////////////

	void HideAreYouSure()
	{
		areYouSureDialog.SetActive(false);
	}


///////////////////////////////////////////////////////////////////////////////////

	void Awake()
	{
		// Registers this instance in GlobalData during Awake, which Unity runs before any Start in
		// the scene.
		GlobalData._motherBrainMainMenu	= this;
	
		//------ Put higher number if framerate is too slow and causing glitchy issues (also use to improve performance on low power devices).
		Application.targetFrameRate		= 30;
		
		// Keeps the device screen from dimming or locking while the game is open.
		Screen.sleepTimeout 			= SleepTimeout.NeverSleep;
	}
	
///////////////////////////////////////////////////////////////////////////////////
	
	void Start()
	{
		GooglePlayConnection.CheckState();
		
		UpdateSFXButton();
		
		// Both shared values are reset every time the menu starts, so values left by earlier
		// scenes do not carry over.
		GlobalData._resumeLevelSelect	= false;
		
		GlobalData._levelSelectPreviewAnchorOffset = 0;
		
		//----- Check if there is a game in progress.
		if ( Creeps1FileIO.GetIsGameInProgress() )
		{
			// The resume button is visible only while a saved game is in progress.
			resumeButton.SetActiveRecursively(true);
		}
		else
		{
			resumeButton.SetActiveRecursively(false);
		}

		
		//----- Resets the Show Whats New Flag when the Player has updated the game.
		if ( Creeps1FileIO.GetLastVersionPlayed() != CurrentBundleVersion.version )
		{
			// The reset must come before the What's New check below: clearing the flag to 0 here
			// makes the dialog appear on the first launch after an update, and the games-won count
			// also starts again at 0.
			Creeps1FileIO.SetLastVersionPlayed(CurrentBundleVersion.version);
			Creeps1FileIO.SetGamesWon(0);
			Creeps1FileIO.SetShowedWhatsNew(0);
		}
		
		
		//----- Show "Whats New" screen ( only if it has not been shown yet ).
		if ( Creeps1FileIO.GetShowedWhatsNew() == 0 )
		{
			whatsNewDialog.SetActive(true);
			// The flag is saved as soon as the dialog opens, so it appears only once per version
			// even if the player never closes it.
			Creeps1FileIO.SetShowedWhatsNew(1);
		}
	}

///////////////////////////////////////////////////////////////////////////////////
	
	void Update()
	{
		
	}
	
///////////////////////////////////////////////////////////////////////////////////

	void OpenLevelPackStore()
	{
		
	}
	
	
///////////////////////////////////////////////////////////////////////////////////
	
	void OpenHelpMenu()
	{
		Application.LoadLevel("HelpMenuScene");
	}
	
	
///////////////////////////////////////////////////////////////////////////////////
	
	void GoToLevelSelect()
	{
		Application.LoadLevel("LevelSelectScene");
	}

///////////////////////////////////////////////////////////////////////////////////

	void OnStartButton()
	{
		if ( Creeps1FileIO.GetIsGameInProgress() )
		{
			// An unfinished game makes the player confirm before going to level select; otherwise
			// level select opens at once.
			ShowAreYouSure();
		}
		else
		{
			GoToLevelSelect();			
		}
	}


///////////////////////////////////////////////////////////////////////////////////	
	
	void ShowGameCenterLeaderboard()
	{
		// With no connection, a message is shown and the method returns before touching Google
		// Play.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
	        AndroidMessage.Create ("Internet Required","This feature requires an internet connection. Please check your connection and try again.");
			return;
		}

		
		if ( GlobalData._googlePlayServicesConnectionFailed == true )
		{
			// When the earlier Google Play connection failed, the player is asked to update the
			// services instead of seeing the leaderboard.
			GlobalData.NotifyUserToUpdateGooglePlayServices();
		}
		else
		{
			SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
		}
	}
	
	
///////////////////////////////////////////////////////////////////////////////////	
	
	void ShowGameCenterAchievements()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
	        AndroidMessage.Create ("Internet Required","This feature requires an internet connection. Please check your connection and try again.");
			return;
		}

		
		if ( GlobalData._googlePlayServicesConnectionFailed == true )
		{
			GlobalData.NotifyUserToUpdateGooglePlayServices();
		}
		else
		{
			// Same checks as the leaderboard path, ending at the achievements UI.
			SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
		}
	}
	
/////////////////////////////////////////////////////////////////////////////////// TOGGLE SFX
	void UpdateSFXButton()
	{
		//-- Enable the "No Smoking" sign when the SFX is disabled.
		sfxButtonNoSmokingSprite.SetActiveRecursively( !SoundManager.IsSFXEnabled() );
	}
	
///////////////////////////////////////////////////////////////////////////////////	
	void ToggleSFX()
	{
		// The icon is refreshed after the toggle so it matches the new state, and the state is
		// saved as 1 or 0 so it lasts across sessions.
		SoundManager.ToggleEnableSFX();
		UpdateSFXButton();
		
		
		if ( SoundManager.IsSFXEnabled() == true )
		{
			Creeps1FileIO.SetSFXEnabled(1);
		}
		else
		{
			Creeps1FileIO.SetSFXEnabled(0);
		}
	}
	

///////////////////////////////////////////////////////////////////////////////////	

	Tileset GetTilesetForLevel( int levelID )
	{
		// levelID is used as a direct index into levelDefs, so it must be a valid level index.
		return GlobalData.levelDefs[levelID].tileset;
	}


///////////////////////////////////////////////////////////////////////////////////	
	
	void SetGameScene( int levelID )
	{
		//-- Set default scene
		GlobalData._sceneToLoad	= "GameScene_1_Graveyard";

		
		//-- Override if matched.
		Tileset tileset	= GetTilesetForLevel(levelID);
		
		// A tileset with no case here keeps the Graveyard default set above; for example, a level
		// whose tileset is eMars loads "GameScene_2_Mars".
		switch (tileset)
		{
			case Tileset.eGraveyard:
				GlobalData._sceneToLoad	= "GameScene_1_Graveyard";
				break;
			case Tileset.eMars:
				GlobalData._sceneToLoad	= "GameScene_2_Mars";
				break;
			case Tileset.eOcean:
				GlobalData._sceneToLoad	= "GameScene_3_Ocean";
				break;
			case Tileset.eJurassicPark:
				GlobalData._sceneToLoad	= "GameScene_4_JP";
				break;
			case Tileset.eValentinesDay:
				GlobalData._sceneToLoad	= "GameScene_5_VDay";
				break;
			case Tileset.eStPatricksDay:
				GlobalData._sceneToLoad	= "GameScene_6_Patty";
				break;
			case Tileset.eEaster:
				GlobalData._sceneToLoad	= "GameScene_7_Easter";
				break;
			case Tileset.e4thOfJuly:
				GlobalData._sceneToLoad	= "GameScene_8_July";
				break;
			case Tileset.eHalloween:
				GlobalData._sceneToLoad	= "GameScene_9_Halloween";
				break;
			case Tileset.eThanksgiving:
				GlobalData._sceneToLoad	= "GameScene_10_Thanksgiving";
				break;
			case Tileset.eChristmas:
				GlobalData._sceneToLoad	= "GameScene_11_XMas";
				break;
			case Tileset.eFuturama:
				GlobalData._sceneToLoad	= "GameScene_12_Robots";
				break;
			case Tileset.ePirates:
				GlobalData._sceneToLoad	= "GameScene_13_Pirates";
				break;
		}
	}
	
	
///////////////////////////////////////////////////////////////////////////////////
	
	void ResumeGIP()
	{
		//---- Read gip file and see if there was an unfinished game.
		if ( System.IO.File.Exists(Application.persistentDataPath + "/gip_u.txt") )
		{
			// The save file's first four bytes are read as the level ID, and both streams are
			// closed before the scene change.
			FileStream fileStream 		= new FileStream (Application.persistentDataPath + "/gip_u.txt", FileMode.Open);
			BinaryReader reader 		= new BinaryReader (fileStream);
			int levelID					= reader.ReadInt32();
			
			reader.Close();
			fileStream.Close();	
			
			
			// The scene name and the resume flag are set before LoadingScreenScene opens, because
			// the loading screen goes on to the scene held in _sceneToLoad.
			SetGameScene(levelID);
			
			GlobalData._resumeGIP		= true;
			Application.LoadLevel("LoadingScreenScene");
		}
		else	//--- If there is no .gip file, the player just needs to go to the Level Select.
		{
			Application.LoadLevel("LevelSelectScene");
		}
		
	}


///////////////////////////////////////////////////////////////////////////////////
	
	void HideWhatsNew()
	{
		whatsNewDialog.SetActive(false);	
	}


///////////////////////////////////////////////////////////////////////////////////

	void ShowSettingsMenu()
	{
		settingsMenuDialog.SetActive(true);
	}

///////////////////////////////////////////////////////////////////////////////////
	
	void HideSettingsMenu()
	{
		settingsMenuDialog.SetActive(false);
	}


#region Cheat Settings

	void CheatGoldSparks()
	{
		// Adds 1000 to the current balance and to the collected total.
		Creeps1FileIO.AddToCookies( 1000 );
		Creeps1FileIO.AddToCookiesCollected( 1000 );
	}
	
	
	
	void ZeroGoldSparks()
	{
		// Adds the negation of the current balance, so a balance of 750 is cleared by adding -750.
		Creeps1FileIO.AddToCookies( (-Creeps1FileIO.GetGoldSparks() ) );
	}
	
	
	
	void UnPurchaseEverything()
	{
		//-- Blasters
		Creeps1FileIO.SetSkinOwned( CustomTowerSkin.GoldBlaster, false );
		Creeps1FileIO.SetSkinOwned( CustomTowerSkin.JungleBlaster, false );
		Creeps1FileIO.SetSkinOwned( CustomTowerSkin.SeaBlaster, false );
		Creeps1FileIO.SetSkinOwned( CustomTowerSkin.SportsBlaster, false );


		//-- Pets
		Creeps1FileIO.SetSelectedPet( PetType.None );
		
		Creeps1FileIO.SetPetOwned( PetType.Dog_BlackRed, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_BrownBlue, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_BrownGreen, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_BrownYellow, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_GreyOrange, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_GreyPurple, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_PeachGreen, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_PinkRed, false );
		Creeps1FileIO.SetPetOwned( PetType.Dog_WhiteRed, false );

		
		//-- Hats
		Creeps1FileIO.SetSelectedHat( HatType.None );
		
		Creeps1FileIO.SetHatOwned( HatType.Hat_Mariachi, false );
		Creeps1FileIO.SetHatOwned( HatType.Hat_Party, false );
		Creeps1FileIO.SetHatOwned( HatType.Hat_Pimp, false );
		Creeps1FileIO.SetHatOwned( HatType.Hat_Viking, false );
		Creeps1FileIO.SetHatOwned( HatType.Hat_Witch, false );
		Creeps1FileIO.SetHatOwned( HatType.Hat_Wizard, false );
		
		// Each upgrade is marked both unowned and unequipped.
		Creeps1FileIO.SetUpgradeOwnedAndEquipped( PermUpgradeType.CookieTripler    , false, false );
		Creeps1FileIO.SetUpgradeOwnedAndEquipped( PermUpgradeType.CookieGrabber    , false, false );
		Creeps1FileIO.SetUpgradeOwnedAndEquipped( PermUpgradeType.BlueSparkGrabber , false, false );
		

		//--- Sku
		for(int skuIndex = 0; skuIndex < 26; skuIndex++)
		{
            // Consumes the first 26 SKU names, so Google Play treats those purchases as used up
            // and lets them be bought again.
            GPaymentManager.consume( GPaymentManager.purchaseSKUNames[skuIndex] );
        }
	}

	void CheatLockAll()
	{
		// Locking starts at pack 1, so pack 0 keeps its state, while unlocking below covers packs
		// 0 through 31.
		for(int levelPack = 1; levelPack < 32; levelPack++)
		{
			Creeps1FileIO.LockLevelPack(levelPack);
		}
	}
	
	
	
	void CheatUnlockAll()
	{

		for(int levelPack = 0; levelPack < 32; levelPack++)
		{
			Creeps1FileIO.UnlockLevelPack(levelPack);
		}

		// Unlocks each level index from 0 to 349 on top of the level packs.
		for(int levelIndex = 0; levelIndex < 350; levelIndex++)
		{
			Creeps1FileIO.UnlockLevel(levelIndex);
		}
	}
	
	
	
	void CheatEraseScores()
	{
		for(int levelIndex = 0; levelIndex < 350; levelIndex++)
		{
			// For every level from 0 to 349, both the badge flags and the high score are set to 0.
			Creeps1FileIO.SetBadgeFlagsForLevel(levelIndex, 0);
			Creeps1FileIO.SetHighScoreForLevel(levelIndex, 0);
		}
	}
#endregion
	
	
}
