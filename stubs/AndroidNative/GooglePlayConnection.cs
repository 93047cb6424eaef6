// Stand-in for the Android plug-in's Google Play sign-in (GooglePlayConnection, GPConnectionState):
// connect() connects at once and dispatches "player_connected".
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public void connect()
	{
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("GooglePlayConnection: player connected");
		dispatch("player_connected");
	}

	// The real one asks the device for the state; here state is always current.
	public static void CheckState()
	{
	}
}
