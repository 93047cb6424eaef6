/*
 * A battery tower powers the towers beside it (GameManager.Battery_GetDamageMultiplier); each
 * shot it boosts drains its power. Its sell value is the power left, paid in sparks.
 */
using UnityEngine;

public class Battery : MonoBehaviour
{
	public float power;
	public float maxPower;

	public void DrainPower(float amount)
	{
		power = Mathf.Max(0.0f, power - amount);
		tk2dUIProgressBar bar = GetComponent<tk2dUIProgressBar>();
		if(bar)
		{
			bar.Value = power / maxPower;
		}
	}

	public int GetCurrentSellValue()
	{
		return (int)power;
	}
}
