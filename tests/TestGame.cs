// Shared start for the tests: a fresh save folder and the host's boot, one test at a time (the engine
// stand-in is static).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestGame : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "tdgame-tests", Guid.NewGuid().ToString("N"));

	/// <summary>What the game logged since the test began.</summary>
	protected readonly List<string> log = new List<string>();

	protected TestGame()
	{
		Debug.output = log.Add;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory = new AndroidInventory();	// the store outlives a test
		Directory.CreateDirectory(dataPath);
	}

	protected void Boot(string scene = "SplashScene")
	{
		UnityEngine.Random.InitState(7);
		GameHost.Boot(dataPath, scene);
	}

	protected static GameObject Find(string path) { return GameObject.Find(path); }

	/// <summary>Buys a store product with the billing stand-in set paid, the one way a test gets paid content.</summary>
	protected static void BuyPaid(PurchaseSKU sku)
	{
		AndroidInAppPurchaseManager.testPaid = true;
		GPaymentManager.init();
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(GPaymentManager.purchaseSKUNames[(int)sku]);
		AndroidInAppPurchaseManager.testPaid = false;
	}

	/// <summary>After Boot: a level of the free pack as shipped in Resources/ (its survival, endurance or doorbuster
	/// level at that index), loaded as the loading screen loads it. Hard shows no feature tutorial.</summary>
	protected static GameManager PlayShipped(LEVEL_TYPE type, int index, Difficulty difficulty = Difficulty.hard)
	{
		GlobalData.SetLevelPack(0);
		GlobalData._currentLevelType = type;
		GlobalData._currentLevelIndex = index;
		GlobalData._currentGameDifficulty = difficulty;
		GlobalData._alreadySeenNewbieTutorial = true;
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";
		Application.LoadLevel("GameCommonScene");
		Application.LoadLevelAdditive(GlobalData._sceneToLoad);
		GameHost.Step();
		GameHost.Step();
		return GameObject.Find("_Managers/GameManager").GetComponent<GameManager>();
	}

	public virtual void Dispose()
	{
		Debug.output = Console.WriteLine;
		AndroidInAppPurchaseManager.testPaid = false;
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
