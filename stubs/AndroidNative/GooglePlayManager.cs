// Stand-in for the Android plug-in's Google Play games manager (GooglePlayManager, GooglePlayResult):
// loading leaderboards and achievements succeeds with empty lists; UI, scores and achievements are logged.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;

	public GooglePlayResult(bool isSuccess, string message)
	{
		this.isSuccess = isSuccess;
		this.message = message;
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public List<string> achievements = new List<string>();

	// Event names as the game's listeners spell them.
	public void loadLeaderBoards()
	{
		dispatch("leaderboards_loeaded", new GooglePlayResult(true, ""));
	}

	public void loadAchievements()
	{
		dispatch("achievements_loaded", new GooglePlayResult(true, ""));
	}

	public void showLeaderBoardsUI()
	{
		Debug.Log("GooglePlayManager: show leaderboards UI");
	}

	public void showAchievementsUI()
	{
		Debug.Log("GooglePlayManager: show achievements UI");
	}

	public void submitScore(string leaderboardId, int score)
	{
		Debug.Log("GooglePlayManager: submit score " + score + " to " + leaderboardId);
	}

	public void reportAchievement(string achievementId)
	{
		Debug.Log("GooglePlayManager: report achievement " + achievementId);
	}

	public void incrementAchievement(string achievementId, int steps)
	{
		Debug.Log("GooglePlayManager: increment achievement " + achievementId + " by " + steps);
	}
}
