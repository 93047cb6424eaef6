/*
 * Holds Inspector references shared by portal and classic levels: the spark pool and prefabs, the
 * gold spark counter text, tutorial objects and game dialogs. Its Awake, Start and Update are
 * empty, so the component does nothing by itself beyond holding these references.
 */
using UnityEngine;

// Items which are common between both PORTAL levs and CLASSIC levels.
public class GameCommonManager : MonoBehaviour
{
	//-- Public -- Shared//
	public GameObjectPoolManager poolManager;	// needed for instantiating sparks.
	public GameObject sparkPrefab;				// needed for instantiating sparks.
	public GameObject giantSparkPrefab;			// needed for instantiating sparks.
	public tk2dTextMesh goldSparkText;			// to display how many sparks the player has.
	public GameObject goldSparkPrefab;			// needed for the "spin and shoot" effect in Spark Bag UI animation.
	public GameObject giantGoldSparkPrefab;		// needed for the "spin and shoot" effect in Spark Bag UI animation.
	public GameObject goldSparkFloaterPrefab;	// needed for the "floaters" when monsters are killed.


	//-- Tutorials --//
	public GameObject newbieTutorial;
	/// <summary>
	/// Each tutorial is a separate scene object assigned in the Inspector; nothing in this class
	/// shows or hides them.
	/// </summary>
	public GameObject doorbusterTutorial;
	public GameObject potOGoldTutorial;
	public GameObject piggyBankTutorial;
	public GameObject batteryTutorial;
	public GameObject ufoTutorial;
	public GameObject whirlwindTutorial;
	public GameObject oilTutorial;
	public GameObject spiderTutorial;

	//-- Dialogs --//
	public GameObject pauseMenuDialog;
	public GameObject restartConfirmationDialog;	// "Are you sure you want to restart?"
	/// <summary>
	/// Dialogs for the end of a game and for bonus cookies, also assigned in the Inspector and
	/// never activated by this class itself.
	/// </summary>
	public GameObject gameOverSummaryDialog;
	public GameObject winBonusCookieDialog;
	public GameObject starBonusCookieDialog;
	public GameObject newsPanelObj;
	
	
#region Initialize
	
///////////////////////////////////////////////////////////////////////////////////
	
	void Awake()
	{
	}
	
	
///////////////////////////////////////////////////////////////////////////////////
	
	void Start()
	{
	}

#endregion


///////////////////////////////////////////////////////////////////////////////////
	
	void Update()
	{
	}
	
		
///////////////////////////////////////////////////////////////////////////////////
}
