/*
 * Keeps one object alive across scene loads that signs in to Google Play Games and reports what
 * loads. Awake registers connection listeners and then either connects or, if already connected,
 * runs the connected handler at once; OnDestroy removes those listeners. After player info loads
 * successfully, leaderboards and achievements are requested. Their load handlers show an
 * AndroidMessage dialog with the error on failure, and the achievements handler shows the count on
 * success.
 */
using System.IO;
using UnityEngine;
using UnionAssets.FLE;




public class CreepsGooglePlayManager : MonoBehaviour {
	




	void Awake() {
		// Keeps the object and its listeners alive when scenes change.
		DontDestroyOnLoad(gameObject);
		
		//	your main entry point
		GooglePlayConnection.instance.addEventListener("player_connected", OnPlayerConnected);
		GooglePlayConnection.instance.addEventListener("player_disconnected", OnPlayerDisconnected);

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {	
			// Calls the handler directly, since connect is skipped on this path.
			OnPlayerConnected();
		} else {
			GooglePlayConnection.instance.connect();
		}
	}
	
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------
	
	public void OnAchivmentsLoaded(CEvent e) {
		// Unregisters itself first, so each registration handles only one load result.
		GooglePlayManager.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
		GooglePlayResult result = e.data as GooglePlayResult;
		
		if(result.isSuccess) {
			AndroidMessage.Create("OnAchivmentsLoaded", "Total Achivments: " + GooglePlayManager.instance.achievements.Count.ToString());
		} else {
			AndroidMessage.Create("OnAchivmentsLoaded error: ", result.message);
		}
	}
	
	public void OnAchivmentUpdated(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
	}
	
	
	//Leader Boards
	public void OnLeaderBoardsLoaded(CEvent e) {
		// Removes itself like the achievements handler, so only one leaderboard result is handled
		// per registration.
		GooglePlayManager.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
		GooglePlayResult result = e.data as GooglePlayResult;
		
		if(result.isSuccess) {

		} else {
			AndroidMessage.Create("OnLeaderBoardsLoaded error: ", result.message);
		}
	}
	
	public void OnScoreSubmited(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
	}
	
		
	
	//GPGames
	public void OnPlayerInfoLoaded(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
		if(result.isSuccess) {
				//you have to have active user
			GooglePlayManager.instance.loadLeaderBoards();
			GooglePlayManager.instance.loadAchievements();
		} else {
		}
	}
	
	public void OnPlayerDisconnected() {
	}
	
	public void OnPlayerConnected() {

	}
	
	
	//--------------------------------------
	// UNITY
	//--------------------------------------
	
	void OnDestroy() {
		
		// The listeners are removed only while the connection instance has not been destroyed.
		if(!GooglePlayConnection.IsDestroyed) {
			GooglePlayConnection.instance.removeEventListener("player_connected", OnPlayerConnected);
			GooglePlayConnection.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
		}
		
		
		if(!GooglePlayManager.IsDestroyed) {
		}
		
	}	
}
