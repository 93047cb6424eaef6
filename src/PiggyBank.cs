/*
 * Holds a capped coin total for a bank tower. AddInterest grows the total by a percentage and
 * AddCoins adds coins directly. Both are clamped to maxCoins and can spawn pooled floater text.
 * The sell value is just the stored total. gameManager is set in Start, so floaters need Start to
 * have run.
 */
using UnityEngine;

public class PiggyBank : MonoBehaviour
{
	public int currentCoins;

	public int maxCoins;

	public float interestPercentage;

	private GameManager gameManager;

	private void Start()
	{
		this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	private void Update()
	{
	}

	public void AddInterest()
	{
		// Rounds half up before truncating: 37 coins at 0.1 gives 3.7 + 0.5 = 4.2, which becomes
		// 4.
		int interest = (int)(this.currentCoins * this.interestPercentage + 0.5f);
		// Capped to the room left: with 37 coins and a maximum of 40, only 3 are added.
		interest = Mathf.Min(interest, this.maxCoins - this.currentCoins);
		this.AddCoins(interest, true);
	}

	public void AddCoins(int numCoins, bool showFloater)
	{
		this.currentCoins += numCoins;
		// Any excess is dropped. With 38 of 40 coins, adding 5 leaves the bank at 40.
		if (this.currentCoins > this.maxCoins)
		{
			this.currentCoins = this.maxCoins;
		}
		if (showFloater)
		{
			// A bank at its cap shows FULL, even when these coins just filled it. Otherwise the
			// coins fitted in full, so +numCoins is accurate.
			if (this.currentCoins == this.maxCoins)
			{
				GameObject fullFloaterObj = this.gameManager.fullfloaterPool.Get();
				fullFloaterObj.transform.position = base.transform.position;
				// Raises the floater slightly above the bank and shifts it along negative z.
				fullFloaterObj.transform.Translate(0f, 0.15f, -0.15f);
				Floater fullFloater = fullFloaterObj.GetComponent<Floater>();
				fullFloater.myText.text = "FULL";
				fullFloater.myText.Commit();
				// PoolPostInit is sent only after the text is set and committed.
				fullFloaterObj.SendMessage("PoolPostInit");
			}
			else
			{
				GameObject coinFloaterObj = this.gameManager.coinfloaterPool.Get();
				coinFloaterObj.transform.position = base.transform.position;
				coinFloaterObj.transform.Translate(0f, 0.15f, -0.15f);
				Floater coinFloater = coinFloaterObj.GetComponent<Floater>();
				coinFloater.myText.text = "+" + numCoins;
				coinFloater.myText.Commit();
				coinFloaterObj.SendMessage("PoolPostInit");
			}
		}
	}

	public int GetCurrentSellValue()
	{
		return this.currentCoins;
	}
}
