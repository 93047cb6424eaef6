/*
 * Runs a tabbed shop panel with five tabs: Customize, Upgrades, Gems, Pets and Hats. Each tab has
 * a button, a content object, a scroll area, one or more prefab lists and an initialized flag.
 * OpenShop starts payment-manager setup when it has not been done yet, activates the panel and
 * shows the Customize tab. Every ShowTab_ method first calls HideAllTabs, then marks its own
 * button, activates its content and fills its scroll area on the first visit only. Filling clones
 * each prefab in array order and appends it to the end of the scroll area.
 */
using UnityEngine;

public class MotherBrain_Shop 
	: MonoBehaviour
{

	public MotherBrain_LevelSelect motherBrain_LevelSelect;

	public GameObject tabButton_Customize;
	public GameObject tabObject_Customize;
	public tk2dUIScrollableArea scrollableArea_Customize;
	public tk2dUILayout[] storeItems_Customize;
	public bool tabInitialized_Customize;
	
	public GameObject tabButton_Upgrades;
	public GameObject tabObject_Upgrades;
	public tk2dUIScrollableArea scrollableArea_Upgrades;
	public tk2dUILayout[] storeItems_Upgrades_iOS;
	public tk2dUILayout[] storeItems_Upgrades_GooglePlay;
	public bool tabInitialized_Upgrades;
	
	public GameObject tabButton_Gems;
	public GameObject tabObject_Gems;
	public tk2dUIScrollableArea scrollableArea_Gems;
	public tk2dUILayout[] storeItems_Gems_iOS;
	public tk2dUILayout[] storeItems_Gems_GooglePlay;
	public bool tabInitialized_Gems;
	
	public GameObject tabButton_Pets;
	public GameObject tabObject_Pets;
	public tk2dUIScrollableArea scrollableArea_Pets;
	public tk2dUILayout[] storeItems_Pets;
	public bool tabInitialized_Pets;

	public GameObject tabButton_Hats;
	public GameObject tabObject_Hats;
	public tk2dUIScrollableArea scrollableArea_Hats;
	public tk2dUILayout[] storeItems_Hats;
	public bool tabInitialized_Hats;

	void Awake()
	{
		// Only these three flags are reset here, so the Pets and Hats flags start from their
		// serialized values.
		tabInitialized_Customize = false;
		tabInitialized_Upgrades = false;
		tabInitialized_Gems = false;
	}

	// Use this for initialization
	void Start () {
		// Fetches an incentivized ad for the "default" placement only when none is already
		// available.
		if ( !HZIncentivizedAd.isAvailable("default") ) {
			HZIncentivizedAd.fetch("default");
		}		
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnPaymentManagerInitialized () 
	{
	}
	
	public void OpenShop ()
	{
		if (!GPaymentManager.isInited)
		{
			Debug.Log ("Payment manager not initialized");
			// The level-select object is registered for the init callback before the reachability
			// check, so it is registered even when offline.
			GPaymentManager._notifyThisObjectOnceInitialized = motherBrain_LevelSelect.gameObject;
			
			// Init is tried only when some network is reachable. Without one, the shop still opens
			// with payments uninitialized.
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				Debug.Log ("Initing");
				GPaymentManager.init();
			}
		}

		// The panel opens whatever the payment state is.
		gameObject.SetActive(true);
		ShowTab_Customize ();
		
	}
	
	public void CloseShop()
	{
		gameObject.SetActive (false);
	}
	
	public void OnEnable ()
	{
		
	}
	
	public void OnDisable ()
	{
	}
	
	/// <summary>
	/// Resets every tab to the unselected state: button z back to 0 and content deactivated. The
	/// selected tab is then the only one whose button sits at z -0.2.
	/// </summary>
	void HideAllTabs ()
	{
		Vector3 tempPos;
		
		tempPos = tabButton_Customize.transform.localPosition;
		tempPos.z = 0.0f;
		tabButton_Customize.transform.localPosition = tempPos;

		tempPos = tabButton_Upgrades.transform.localPosition;
		tempPos.z = 0.0f;
		tabButton_Upgrades.transform.localPosition = tempPos;
		
		tempPos = tabButton_Gems.transform.localPosition;
		tempPos.z = 0.0f;
		tabButton_Gems.transform.localPosition = tempPos;
		
		tempPos = tabButton_Pets.transform.localPosition;
		tempPos.z = 0.0f;
		tabButton_Pets.transform.localPosition = tempPos;

		tempPos = tabButton_Hats.transform.localPosition;
		tempPos.z = 0.0f;
		tabButton_Hats.transform.localPosition = tempPos;

		tabObject_Customize.SetActive (false);
		tabObject_Upgrades.SetActive (false);
		tabObject_Gems.SetActive (false);
		tabObject_Pets.SetActive (false);
		tabObject_Hats.SetActive (false);
	}
	
	public void ShowTab_Customize () 
	{
		HideAllTabs ();
		
		Vector3 tempPos = tabButton_Customize.transform.localPosition;
		tempPos.z = -0.2f;
		tabButton_Customize.transform.localPosition = tempPos;
		
		tabObject_Customize.SetActive (true);
		
		// Population happens once per component lifetime, so reopening the shop or revisiting a
		// tab reuses the items already added.
		if (!tabInitialized_Customize) {
			PopulateTab_Customize ();
		}
	}
	
	void PopulateTab_Customize () 
	{
		tk2dUILayout tempStoreItem;
		
		for (int i = 0; i < storeItems_Customize.Length; i++) {
			tempStoreItem = (tk2dUILayout)Instantiate (storeItems_Customize [i]);
			// Passing the current ItemCount as the index appends at the end. For example, three
			// prefabs go in at indices 0, 1 and 2, so the list keeps array order.
			scrollableArea_Customize.ContentLayoutContainer.AddLayoutAtIndex (tempStoreItem, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea_Customize.ContentLayoutContainer.ItemCount);
			// A clone copies its template's active state, so this makes items visible even when
			// the prefab templates are inactive.
			tempStoreItem.gameObject.SetActive (true);
		}
		
		tabInitialized_Customize = true;
	}
	
	public void ShowTab_Upgrades () 
	{
		HideAllTabs ();
		
		Vector3 tempPos = tabButton_Upgrades.transform.localPosition;
		tempPos.z = -0.2f;
		tabButton_Upgrades.transform.localPosition = tempPos;
		
		tabObject_Upgrades.SetActive (true);
		
		if (!tabInitialized_Upgrades) {
			PopulateTab_Upgrades ();
		}
	}


	void PopulateTab_Upgrades () 
	{
		tk2dUILayout tempStoreItem;

		// This tab is filled from the GooglePlay list on every platform.
		for (int i = 0; i < storeItems_Upgrades_GooglePlay.Length; i++) {
			tempStoreItem = (tk2dUILayout)Instantiate (storeItems_Upgrades_GooglePlay [i]);
			scrollableArea_Upgrades.ContentLayoutContainer.AddLayoutAtIndex (tempStoreItem, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea_Upgrades.ContentLayoutContainer.ItemCount);
			tempStoreItem.gameObject.SetActive (true);
		}
			
		tabInitialized_Upgrades = true;
	}
	
	/// <summary>
	/// Despite its name, this method selects and fills the Gems tab, using the Gems button,
	/// content, flag and populate method.
	/// </summary>
	public void ShowTab_Cookies () 
	{
		HideAllTabs ();
		
		Vector3 tempPos = tabButton_Gems.transform.localPosition;
		tempPos.z = -0.2f;
		tabButton_Gems.transform.localPosition = tempPos;
		
		tabObject_Gems.SetActive (true);
		
		if (!tabInitialized_Gems) {
			PopulateTab_Gems ();
		}
	}
	
	void PopulateTab_Gems () 
	{
		tk2dUILayout tempStoreItem;
		
		// Also filled from the GooglePlay list on every platform.
		for (int i = 0; i < storeItems_Gems_GooglePlay.Length; i++) {
			tempStoreItem = (tk2dUILayout)Instantiate (storeItems_Gems_GooglePlay [i]);
			scrollableArea_Gems.ContentLayoutContainer.AddLayoutAtIndex (tempStoreItem, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea_Gems.ContentLayoutContainer.ItemCount);
			tempStoreItem.gameObject.SetActive (true);
		}

		tabInitialized_Gems = true;
	}
	
	public void ShowTab_Pets () 
	{
		HideAllTabs ();
		
		Vector3 tempPos = tabButton_Pets.transform.localPosition;
		tempPos.z = -0.2f;
		tabButton_Pets.transform.localPosition = tempPos;
		
		tabObject_Pets.SetActive (true);
		
		if (!tabInitialized_Pets) {
			PopulateTab_Pets ();
		}
	}
	
	void PopulateTab_Pets () 
	{
		tk2dUILayout tempStoreItem;
		
		for (int i = 0; i < storeItems_Pets.Length; i++) {
			tempStoreItem = (tk2dUILayout)Instantiate (storeItems_Pets [i]);
			scrollableArea_Pets.ContentLayoutContainer.AddLayoutAtIndex (tempStoreItem, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea_Pets.ContentLayoutContainer.ItemCount);
			tempStoreItem.gameObject.SetActive (true);
		}
		
		tabInitialized_Pets = true;
	}

	public void ShowTab_Hats () 
	{
		HideAllTabs ();
		
		Vector3 tempPos = tabButton_Hats.transform.localPosition;
		tempPos.z = -0.2f;
		tabButton_Hats.transform.localPosition = tempPos;
		
		tabObject_Hats.SetActive (true);
		
		if (!tabInitialized_Hats) {
			PopulateTab_Hats ();
		}
	}
	
	void PopulateTab_Hats () 
	{
		tk2dUILayout tempStoreItem;
		
		for (int i = 0; i < storeItems_Hats.Length; i++) {
			tempStoreItem = (tk2dUILayout)Instantiate (storeItems_Hats [i]);
			scrollableArea_Hats.ContentLayoutContainer.AddLayoutAtIndex (tempStoreItem, tk2dUILayoutItem.FixedSizeLayoutItem(), scrollableArea_Hats.ContentLayoutContainer.ItemCount);
			tempStoreItem.gameObject.SetActive (true);
		}
		
		tabInitialized_Hats = true;
	}
}
