/*
 * The saved game: currency, statistics, level and level-pack unlocks, high scores and badge flags,
 * shop items owned and selected, and settings. It is one key/value table in an SQLite file in
 * Application.persistentDataPath, read and written through SqliteR; the file is opened on first
 * use and opened again whenever persistentDataPath changes. A key never written reads as a fresh
 * save: zero, false or empty, except that level pack 0, the first survival and doorbuster level
 * of every pack, and SFX start unlocked / on.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Creeps1FileIO
{
	const uint BADGE_FLAGS_EARNED_GOLD_STAR = (1 << 6);

	static SqliteR db;
	static string dbFolder;

	static List<int> packLevels;	//	every level of every level pack
	static List<int> firstLevels;	//	first survival and doorbuster level of every level pack

	static SqliteR Db()
	{
		if (db == null || dbFolder != Application.persistentDataPath)
		{
			if (db != null)
				db.CloseDatabase();
			dbFolder = Application.persistentDataPath;
			db = new SqliteR("creeps1save.db", false);
			db.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS save (k TEXT PRIMARY KEY, v TEXT)");
		}
		return db;
	}

	static string Get(string key, string fresh)
	{
		DataTable t = Db().ExecuteQuery("SELECT v FROM save WHERE k = @0", key);
		return t.Rows.Count > 0 ? (string)t[0]["v"] : fresh;
	}

	static void Set(string key, object value)
	{
		Db().ExecuteNonQuery("INSERT OR REPLACE INTO save (k, v) VALUES (@0, @1)", key, value.ToString());
	}

	static long GetInt(string key, long fresh = 0)	{ return long.Parse(Get(key, fresh.ToString())); }
	static bool GetBool(string key, bool fresh = false)	{ return GetInt(key, fresh ? 1 : 0) != 0; }
	static void SetBool(string key, bool value)	{ Set(key, value ? 1 : 0); }
	static void Add(string key, int amount)	{ Set(key, GetInt(key) + amount); }

	//	Walks the level lists of every pack through GlobalData.SetLevelPack, then puts back the
	//	pack GlobalData had selected.
	static void ReadLevelPacks()
	{
		if (packLevels != null)
			return;
		packLevels = new List<int>();
		firstLevels = new List<int>();
		int currentPack = GlobalData._currentLevelPack;
		int[] survival = GlobalData._survivalLevelIDs;
		int[] endurance = GlobalData._enduranceLevelIDs;
		int[] doorbuster = GlobalData._doorbusterLevelIDs;
		for (int pack = 0; pack < 32; pack++)
		{
			GlobalData.SetLevelPack(pack);
			foreach (int[] ids in new int[][] { GlobalData._survivalLevelIDs, GlobalData._enduranceLevelIDs, GlobalData._doorbusterLevelIDs })
			{
				if (ids == null)
					continue;
				packLevels.AddRange(ids);
				if (ids != GlobalData._enduranceLevelIDs)
					firstLevels.Add(ids[0]);
			}
		}
		GlobalData._currentLevelPack = currentPack;
		GlobalData._survivalLevelIDs = survival;
		GlobalData._enduranceLevelIDs = endurance;
		GlobalData._doorbusterLevelIDs = doorbuster;
	}

	//	currency: cookies (gold sparks)
	public static int GetGoldSparks()	{ return (int)GetInt("cookies"); }
	public static void AddToCookies(int amount)	{ Add("cookies", amount); }
	public static void AddToCookiesCollected(int amount)	{ Add("cookiesCollected", amount); }

	//	statistics
	public static int GetCreepsKilled()	{ return (int)GetInt("creepsKilled"); }
	public static void AddToCreepsKilled(int count)	{ Add("creepsKilled", count); }
	public static int GetBossesKilled()	{ return (int)GetInt("bossesKilled"); }
	public static void AddToBossesKilled(int count)	{ Add("bossesKilled", count); }
	public static int GetTowersBuilt()	{ return (int)GetInt("towersBuilt"); }
	public static void AddToTowersBuilt(int count)	{ Add("towersBuilt", count); }
	public static int GetTowerUpgrades()	{ return (int)GetInt("towerUpgrades"); }
	public static void AddToTowerUpgrades(int count)	{ Add("towerUpgrades", count); }
	public static int GetTowersSold()	{ return (int)GetInt("towersSold"); }
	public static void AddToTowersSold(int count)	{ Add("towersSold", count); }
	public static int GetTerrainDestroyed()	{ return (int)GetInt("terrainDestroyed"); }
	public static void AddToTerrainDestroyed(int count)	{ Add("terrainDestroyed", count); }
	public static int GetSparksCollected()	{ return (int)GetInt("sparksCollected"); }
	public static void AddToSparksCollected(int count)	{ Add("sparksCollected", count); }

	//	levels and level packs
	public static bool IsLevelUnlocked(int levelID)
	{
		ReadLevelPacks();
		return GetBool("level." + levelID, firstLevels.Contains(levelID));
	}
	public static void UnlockLevel(int levelID)	{ SetBool("level." + levelID, true); }

	public static bool IsLevelPackUnlocked(int levelPackID)	{ return GetBool("pack." + levelPackID, levelPackID == 0); }
	public static void UnlockLevelPack(int levelPackID)	{ SetBool("pack." + levelPackID, true); }
	public static void LockLevelPack(int levelPackID)	{ SetBool("pack." + levelPackID, false); }

	public static int GetHighScoreForLevel(int levelID)	{ return (int)GetInt("score." + levelID); }
	public static void SetHighScoreForLevel(int levelID, int score)	{ Set("score." + levelID, score); }

	//	one 10-bit badge field per difficulty: easy in bits 0-9, normal 10-19, hard 20-29
	public static uint GetBadgeFlagsForLevel(int levelID)	{ return (uint)GetInt("badges." + levelID); }
	public static void SetBadgeFlagsForLevel(int levelID, uint badgeFlags)	{ Set("badges." + levelID, badgeFlags); }

	//	false: gold stars earned over all levels and difficulties. true: the levels in the level
	//	packs, each of which can earn one gold star per difficulty.
	public static int GetGrandTotalGoldStars(bool levelsThatCanEarnOne)
	{
		if (levelsThatCanEarnOne)
		{
			ReadLevelPacks();
			return packLevels.Count;
		}
		int stars = 0;
		foreach (DataRow row in Db().ExecuteQuery("SELECT v FROM save WHERE k LIKE 'badges.%'").Rows)
		{
			uint badgeFlags = uint.Parse((string)row["v"]);
			for (int shift = 0; shift < 30; shift += 10)
			{
				if (((badgeFlags >> shift) & BADGE_FLAGS_EARNED_GOLD_STAR) != 0)
					stars++;
			}
		}
		return stars;
	}

	//	progress and settings
	public static uint GetGamesWon()	{ return (uint)GetInt("gamesWon"); }
	public static void SetGamesWon(uint gamesWon)	{ Set("gamesWon", gamesWon); }
	public static bool GetIsGameInProgress()	{ return GetBool("gameInProgress"); }
	public static void SetIsGameInProgress(bool inProgress)	{ SetBool("gameInProgress", inProgress); }
	public static string GetLastVersionPlayed()	{ return Get("lastVersion", ""); }
	public static void SetLastVersionPlayed(string version)	{ Set("lastVersion", version); }
	public static int GetShowedWhatsNew()	{ return (int)GetInt("showedWhatsNew"); }
	public static void SetShowedWhatsNew(int showed)	{ Set("showedWhatsNew", showed); }
	public static int GetSFXEnabled()	{ return (int)GetInt("sfx", 1); }
	public static void SetSFXEnabled(int enabled)	{ Set("sfx", enabled); }

	//	shop: tower skins, hats, pets, upgrades
	public static bool GetSkinOwned(CustomTowerSkin skin)	{ return GetBool("skin." + (int)skin); }
	public static void SetSkinOwned(CustomTowerSkin skin, bool owned)	{ SetBool("skin." + (int)skin, owned); }

	//	returns the tower's selected skin while it is owned, else None
	public static CustomTowerSkin GetSkinSelected(TowerType tower)
	{
		CustomTowerSkin skin = (CustomTowerSkin)GetInt("towerSkin." + (int)tower);
		return GetSkinOwned(skin) ? skin : CustomTowerSkin.None;
	}
	public static void SetSkinSelected(TowerType tower, CustomTowerSkin skin)	{ Set("towerSkin." + (int)tower, (int)skin); }

	public static bool GetHatOwned(HatType hat)	{ return GetBool("hat." + (int)hat); }
	public static void SetHatOwned(HatType hat, bool owned)	{ SetBool("hat." + (int)hat, owned); }
	public static HatType GetSelectedHat()	{ return (HatType)GetInt("selectedHat"); }
	public static void SetSelectedHat(HatType hat)	{ Set("selectedHat", (int)hat); }

	public static bool GetPetOwned(PetType pet)	{ return GetBool("pet." + (int)pet); }
	public static void SetPetOwned(PetType pet, bool owned)	{ SetBool("pet." + (int)pet, owned); }
	public static PetType GetSelectedPet()	{ return (PetType)GetInt("selectedPet"); }
	public static void SetSelectedPet(PetType pet)	{ Set("selectedPet", (int)pet); }

	public static bool GetUpgradeOwned(PermUpgradeType upgrade)	{ return GetBool("upgrade." + (int)upgrade); }
	public static bool GetUpgradeEquipped(PermUpgradeType upgrade)	{ return GetBool("equipped." + (int)upgrade); }
	public static void SetUpgradeOwnedAndEquipped(PermUpgradeType upgrade, bool owned, bool equipped)
	{
		SetBool("upgrade." + (int)upgrade, owned);
		SetBool("equipped." + (int)upgrade, equipped);
	}

	//	true once anything was bought with real money: a permanent upgrade or a level pack
	public static bool HasPurchasedAnything()
	{
		return Db().ExecuteQuery("SELECT k FROM save WHERE v = '1' AND (k LIKE 'upgrade.%' OR (k LIKE 'pack.%' AND k <> 'pack.0'))").Rows.Count > 0;
	}
}
