/*
 * Drives one level-pack cover on the level-select screen. Start resolves the pack's survival,
 * endurance and doorbuster level IDs through GlobalData, counts the won and gold-star badge bits
 * in each level's saved flags, and writes the "count/possible" labels. It then shows either those
 * stats or the buy button, depending on whether the pack is unlocked. Tapping a locked pack opens
 * the purchase dialog, starting the payment manager first if needed; tapping an unlocked pack asks
 * the level-select controller to show its levels. Once doUnlockSequence is set, Update plays a
 * timed unlock animation.
 */
using UnityEngine;

public class LevelPackCover : MonoBehaviour {
	public int levelPackID;
	public LEVEL_TYPE startingType;
	MotherBrain_LevelSelect motherBrain;
	
	public GameObject winIcon;
	public GameObject starIcon;
	
	public tk2dTextMesh winsText;
	public tk2dTextMesh starsText;
	
	public GameObject buyButton;
	public GameObject buyLevelPackDialog;
	
	public	GameObject	explosionPrefab;
	public	GameObject	pinkPuffPrefab;
	
	public	AudioClip	poofSound;

	bool	doUnlockSequence;
	public	float	secondsToShake;
	public	float	shakeMagnitude;
	public	float	shakeSpeedTheta;
	public	float	secondsToWaitBeforePoof1;
	public	float	secondsToWaitBeforePoof2;
	float	shakeTheta;
	Vector3	buyButtonInitialLocalPosition;
	
	/// <summary>
	/// Awake overwrites the public timing and shake values, so any values set in the inspector are
	/// replaced. The buy button's resting position is captured here, before any shaking, as the
	/// base for the shake offset.
	/// </summary>
	void Awake() {
		doUnlockSequence = false;
		shakeTheta = 0.0f;
		buyButtonInitialLocalPosition = buyButton.transform.localPosition;
		
		secondsToShake			= 1.5f;
		shakeMagnitude			= 0.05f;
		shakeSpeedTheta			= 90.0f;
		secondsToWaitBeforePoof1 = 0.6f;	//after unlock, how many seconds until WIN icon is shown
		secondsToWaitBeforePoof2 = 0.6f;	//after unlock, how many seconds until STAR icon is shown
	}
	
	static uint BADGE_FLAGS_EARNED_GOLD_STAR = 64;
	static uint BADGE_FLAGS_YOU_WON = 128;
	
	/// <summary>
	/// The saved flags hold three 10-bit groups, and the same bit is tested at offsets 0, 10 and
	/// 20, giving a count from 0 to 3. For example, flags of 128 | (128 &lt;&lt; 10) give 2 for
	/// BADGE_FLAGS_YOU_WON.
	/// </summary>
	int GetNumMatchingBadgeFlags(uint badgeFlags, uint flagToFind) {
		int counter = 0;
		
		if((badgeFlags & flagToFind) > 0) {
			counter++;
		}
		badgeFlags >>= 10;
		
		if((badgeFlags & flagToFind) > 0) {
			counter++;
		}
		badgeFlags >>= 10;
		
		if((badgeFlags & flagToFind) > 0) {
			counter++;
		}
		return counter;
	}
	
	void Update () {
		// Three phases run in order through the else-if chain: the shake, then the wait before the
		// win icon, then the wait before the star icon. A phase starts only once the previous
		// timer has reached zero or below.
		if(doUnlockSequence) {
			if(secondsToShake>0.0f) {
				// Offsets the button horizontally along a cosine of shakeTheta; with the defaults
				// it swings up to 0.05 units either side, with the angle advancing 90 radians per
				// second.
				float shakePos = Mathf.Cos(shakeTheta) * shakeMagnitude;
				shakeTheta += shakeSpeedTheta * Time.deltaTime;
	
				buyButton.transform.localPosition = new Vector3(buyButtonInitialLocalPosition.x + shakePos,
																buyButtonInitialLocalPosition.y,
																buyButtonInitialLocalPosition.z);
				
				secondsToShake -= Time.deltaTime;
				// On the frame the shake timer crosses zero, the explosion is spawned at 0.75
				// scale and parented to the cover, and the buy button is hidden.
				if(secondsToShake<=0.0f) {
					//pop button
					GameObject p = (GameObject)Instantiate(	explosionPrefab,
															buyButton.transform.position,
															Quaternion.identity);
					p.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
					p.transform.parent = transform;
					
					buyButton.SetActive(false);
				}
				return;
			} else if(secondsToWaitBeforePoof1>0.0f) {
				secondsToWaitBeforePoof1 -= Time.deltaTime;
				if(secondsToWaitBeforePoof1<=0.0f) {
					//pop wins
					winIcon.SetActive(true);
					winsText.gameObject.SetActive(true);
					
					GameObject p = (GameObject)Instantiate(	pinkPuffPrefab,
															winIcon.transform.position,
															Quaternion.identity);
					p.transform.parent = transform;
					SoundManager.PlayOneShot(	poofSound,	//sound
												1.0f,		//volume
												1.0f,		//pitch
												null,		//pitchTable
												null,		//soundTable
												0.12f		//minPitch
											);
				}
			} else if(secondsToWaitBeforePoof2>0.0f) {
				secondsToWaitBeforePoof2 -= Time.deltaTime;
				if(secondsToWaitBeforePoof2<=0.0f) {
					//pop stars
					starIcon.SetActive(true);
					starsText.gameObject.SetActive(true);
					
					GameObject p = (GameObject)Instantiate(	pinkPuffPrefab,
															starIcon.transform.position,
															Quaternion.identity);
					p.transform.parent = transform;
					SoundManager.PlayOneShot(	poofSound,	//sound
												1.0f,		//volume
												1.0f,		//pitch
												null,		//pitchTable
												null,		//soundTable
												0.12f		//minPitch
											);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the animation only while the buy button is still showing and the pack now reports
	/// unlocked, so a cover already displayed as unlocked does not replay it.
	/// </summary>
	void MaybeStartUnlockVisuals() {
		if(buyButton.activeSelf) {
			if(Creeps1FileIO.IsLevelPackUnlocked(levelPackID)) {
				doUnlockSequence = true;
			}
		}
	}
	
	int[] _survivalLevelIDs;
	int[] _enduranceLevelIDs;
	int[] _doorbusterLevelIDs;
	
	void UpdateDisplay() {
		if(Creeps1FileIO.IsLevelPackUnlocked(levelPackID)) {
			winsText.gameObject.SetActive(true);
			starsText.gameObject.SetActive(true);
			winIcon.SetActive(true);
			starIcon.SetActive(true);
			buyButton.SetActive(false);
		} else {
			winsText.gameObject.SetActive(false);
			starsText.gameObject.SetActive(false);
			winIcon.SetActive(false);
			starIcon.SetActive(false);
			buyButton.SetActive(true);
		}
	}
	
	void Start () {
		GameObject p = GameObject.Find("_MotherBrain_LevelSelect");
		motherBrain = p.GetComponent<MotherBrain_LevelSelect>();

		// The pack must be set before the three ID getters are called. A null list counts as zero
		// levels.
		GlobalData.SetLevelPack(levelPackID);
		_survivalLevelIDs = GlobalData.GetSurvivalIDs();
		_enduranceLevelIDs = GlobalData.GetEnduranceIDs();
		_doorbusterLevelIDs = GlobalData.GetDoorbusterIDs();
		
		// Each level contributes three possible badges, one per 10-bit group, so a pack with 5
		// survival, 3 endurance and no doorbuster levels has 24 possible wins and 24 possible
		// stars.
		int totalPossibleBadgeFlags = 3 *
				((_survivalLevelIDs==null?0:_survivalLevelIDs.Length) +
				(_enduranceLevelIDs==null?0:_enduranceLevelIDs.Length) +
				(_doorbusterLevelIDs==null?0:_doorbusterLevelIDs.Length));
			
		int countWins = 0;
		int countStars = 0;
		
		uint flagState;
		
		int length = (_survivalLevelIDs==null?0:_survivalLevelIDs.Length);
		for(int i=0;i<length;i++) {
			flagState = Creeps1FileIO.GetBadgeFlagsForLevel(_survivalLevelIDs[i]);
			countWins += GetNumMatchingBadgeFlags(flagState, BADGE_FLAGS_YOU_WON);
			countStars += GetNumMatchingBadgeFlags(flagState, BADGE_FLAGS_EARNED_GOLD_STAR);
		}
		
		length = (_enduranceLevelIDs==null?0:_enduranceLevelIDs.Length);
		for(int i=0;i<length;i++) {
			flagState = Creeps1FileIO.GetBadgeFlagsForLevel(_enduranceLevelIDs[i]);
			countWins += GetNumMatchingBadgeFlags(flagState, BADGE_FLAGS_YOU_WON);
			countStars += GetNumMatchingBadgeFlags(flagState, BADGE_FLAGS_EARNED_GOLD_STAR);
		}
		
		length = (_doorbusterLevelIDs==null?0:_doorbusterLevelIDs.Length);
		for(int i=0;i<length;i++) {
			flagState = Creeps1FileIO.GetBadgeFlagsForLevel(_doorbusterLevelIDs[i]);
			countWins += GetNumMatchingBadgeFlags(flagState, BADGE_FLAGS_YOU_WON);
			countStars += GetNumMatchingBadgeFlags(flagState, BADGE_FLAGS_EARNED_GOLD_STAR);
		}
		
		winsText.text = "" + countWins + "/" + totalPossibleBadgeFlags;
		winsText.Commit();
		starsText.text = "" + countStars + "/" + totalPossibleBadgeFlags;
		starsText.Commit();
		
		UpdateDisplay();
	}
	
	void OnPaymentManagerInitialized() {
	}
	
	void OnTap() {
		Debug.Log("OnTap");
		if(!Creeps1FileIO.IsLevelPackUnlocked(levelPackID)) {
			Debug.Log("Level pack is locked");
			// If the payment manager is not yet initialised, the level-select controller's object
			// is registered for notification and its connecting dialog is shown with its timer
			// started. The purchase dialog opens either way.
			if(!GPaymentManager.isInited) {
				Debug.Log("Payment manager not initialized");
				Debug.Log("Getting ready to init, enable connecting dialog");
				GPaymentManager._notifyThisObjectOnceInitialized = motherBrain.gameObject;
				if(motherBrain.connectingToStoreDialog) {
					motherBrain.connectingToStoreDialog.SetActive(true);
					motherBrain.connectingToStoreDialog.SendMessage("StartTimer");
				}
				Debug.Log("Initing");
				GPaymentManager.init();
			}
			Debug.Log("Show level pack dialog");

			Debug.Log("buyLevelPackDialog = " + buyLevelPackDialog);
			buyLevelPackDialog.SetActive(true);
			
			return;
		}
		Debug.Log("Level pack is unlocked, show level select");
		
		// Resets the preview offset before the controller shows this pack's levels, starting at
		// startingType.
		GlobalData._levelSelectPreviewAnchorOffset = 0.0f;
		
		motherBrain.ShowLevelSelect(levelPackID, startingType);
	}
}
