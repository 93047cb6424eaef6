// Stand-in for the Android plug-in's ImmersiveMode: there are no system bars to hide; it logs the call.
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode()
	{
		Debug.Log("ImmersiveMode: enabled");
	}
}
