/*
 * The bar over a creep or obstacle. SetPercent fills it; Show makes it visible for showSeconds of
 * game time, or for good when asked to stay (the door's bar).
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public tk2dUIProgressBar myBar;
	public float showSeconds = 2.0f;

	private float timeLeft;
	private bool stayVisible;

	public void SetPercent(float percent)
	{
		myBar.Value = percent;
	}

	public void Show(bool stay)
	{
		gameObject.SetActiveRecursively(true);
		stayVisible = stay;
		timeLeft = showSeconds;
	}

	void Update()
	{
		if(stayVisible)
		{
			return;
		}
		timeLeft -= Time2.deltaTime;
		if(timeLeft <= 0)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
