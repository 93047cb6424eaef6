/*
 * Forwards a tap on this button to messageTarget as an OnOpenShop message.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
	public GameObject messageTarget;
    
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	private void OnTap()
	{
		this.messageTarget.SendMessage("OnOpenShop");
	}
}
