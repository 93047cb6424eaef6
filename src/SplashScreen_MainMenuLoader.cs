/*
 * Starts a Flurry session and immersive mode, then loads the main menu scene additively in the
 * background. The progress bar follows the load, and this loader object is destroyed once loading
 * finishes.
 */
using System;
using UnityEngine;

public class SplashScreen_MainMenuLoader : MonoBehaviour
{
	public tk2dUIProgressBar progressBar;

	private AsyncOperation op;

	private void Awake()
	{
        FlurryAgent.SetAPIKey("YOUR_FLURRY_API_KEY");
        FlurryAgent.StartSession();
        
        SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();
    }

	private void Start()
	{
		// The additive load keeps this object alive, so Update can follow the operation.
		this.op = Application.LoadLevelAdditiveAsync("MainMenuScene");
	}
	
	private void Update()
	{
		// Update needs op, so it relies on Start having run first.
		this.progressBar.Value = this.op.progress;
		if (this.op.isDone)
		{
			UnityEngine.Object.DestroyObject(base.gameObject);
		}
	}
}
