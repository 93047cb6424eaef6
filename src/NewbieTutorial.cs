/*
 * Runs the first-play tutorial as a chain of ten panels, each shown as the previous one is
 * deactivated. The tap handlers drive the real game for the player: they open tile menus, build a
 * Blaster at tile (3, 3), upgrade it, and unpause. Panels 3, 5, 7 and 10 are timed: while one is
 * visible, Update counts the shared timer1 down, then shows the next panel and pauses again, or
 * simply hides panel 10. Only one timed panel should be visible at once, since they share a single
 * timer.
 */
using UnityEngine;
using SimpleJSON;

public class NewbieTutorial : MonoBehaviour
{
	public GameObject Newbie1;
	public GameObject Newbie2;
	public GameObject Newbie3;
	public GameObject Newbie4;
	public GameObject Newbie5;
	public GameObject Newbie6;
	public GameObject Newbie7;
	public GameObject Newbie8;
	public GameObject Newbie9;
	public GameObject Newbie10;
	
	private float timer1;
	private GameManager gameManager;
	
	// Use this for initialization
	void Start()
	{
		if (!gameManager)
		{
			GameObject gameManagerObj = GameObject.Find("GameManager");
			gameManager = gameManagerObj.GetComponent<GameManager>();
		}
		// The game starts paused, so the first panel waits for a tap.
		gameManager.PauseGame();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Newbie3.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			if(timer1 < 0)
			{
				Newbie3.SetActive(false);
				Newbie4.SetActive(true);
				gameManager.PauseGame();
			}
		}

		if(Newbie5.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			if(timer1 < 0)
			{
				Newbie5.SetActive(false);
				Newbie6.SetActive(true);
				gameManager.PauseGame();
			}
		}

		if(Newbie7.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			if(timer1 < 0)
			{
				Newbie7.SetActive(false);
				Newbie8.SetActive(true);
				gameManager.PauseGame();
			}
		}
		
		if(Newbie10.gameObject.activeSelf)
		{
			timer1 -= Time2.deltaTime;
			if(timer1 < 0)
			{
				Newbie10.SetActive(false);
			}
		}
	}
	
	void OnTap_Newbie1()
	{
		Newbie1.SetActive(false);
		Newbie2.SetActive(true);

		// Show the build menu
		GameTile gtComp = gameManager.GetGameTile(3, 3);
		gtComp.SendMessage("OnRelease");
	}
	
	void OnTap_Newbie2()
	{
		Newbie2.SetActive(false);
		Newbie3.SetActive(true);
		// The player gets four seconds of play before panel 4 appears.
		timer1 = 4.0f;

		GameTile gtComp = gameManager.GetGameTile(3, 3);
		gtComp.SendMessage("BuildTowerNormally", TowerType.Blaster);
		gtComp.myBuildMenu.SendMessage("Hide");
		
		gameManager.UnpauseGame();
		gameManager.startGameTimer = 0.01f;
	}
	
	void OnTap_Newbie4()
	{
		Newbie4.SetActive(false);
		Newbie5.SetActive(true);
		timer1 = 4.0f;
		
		GameTile gtComp = gameManager.GetGameTile(4, 4);
		gtComp.SendMessage("OnRelease");
		
		gameManager.UnpauseGame();
		gameManager.startGameTimer = 0.0f;
		gameManager.waveTimer = 0.0f;
		
	}
	
	void OnTap_Newbie6()
	{
		Newbie6.SetActive(false);
		Newbie7.SetActive(true);
		
		timer1 = 5.0f;
		
		GameTile gtComp = gameManager.GetGameTile(4, 4);
		gtComp.SendMessage("OnRelease");
		
		gameManager.UnpauseGame();
	}
	
	void OnTap_Newbie8()
	{
		Newbie8.SetActive(false);
		Newbie9.SetActive(true);
		
		GameTile gtComp = gameManager.GetGameTile(3, 3);
		gtComp.SendMessage("OnRelease");

	}
	
	void OnTap_Newbie9()
	{
		Newbie9.SetActive(false);
		Newbie10.SetActive(true);
		timer1 = 6.0f;

		GameTile gtComp = gameManager.GetGameTile(3, 3);
		// Upgrades the Blaster built in OnTap_Newbie2 on the same tile, then hides that tile's
		// sell and upgrade menu.
		gtComp.SendMessage("UpgradeTower", false);
		gtComp.mySellUpgradeMenu.SendMessage("Hide");
		
		gameManager.UnpauseGame();
		gameManager.startGameTimer = 0.01f;
		gameManager.waveTimer = 0.01f;
		
	}
}
