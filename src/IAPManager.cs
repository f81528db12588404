/*
 * Runs the in-app store screen: Awake registers each configured product with Unity IAP,
 * OnInitialized fills the labels with localized prices, and Start wires the buttons to Purchase.
 * Purchase records the chosen product id in currentSKU, and ProcessPurchase and OnPurchaseFailed
 * act on that id to grant hints, medals, stars, a stage unlock or ad-free play into
 * GameManager.AA, then save through DataManager. A Facebook share button grants one hint on
 * success and is re-enabled in Update once facebookInterval has passed since the last rewarded
 * share.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Prime31;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// One store entry as set up in the inspector: its product id, the button and label that show it,
/// and for consumables the kind and amount granted.
/// </summary>
[Serializable]
public class iap
{
	public string sku;
	public Button button;
	public Text label;
	public IAPType type;
	public int amount;
}

public class IAPManager : MonoBehaviour, IStoreListener
{
	public Text hints;
	public GameObject facebook;
	public GameObject panelIAP;
	public float videoAdInterval = 86400f;
	public float facebookInterval = 86400f;
	public List<iap> iaps = new List<iap>();

	/// <summary>
	/// Product id of the purchase last started; ProcessPurchase and OnPurchaseFailed read this
	/// instead of the product the store reports.
	/// </summary>
	string currentSKU;
	public GameObject loading;

	/// <summary>
	/// Set in OnInitialized; Purchase needs it, so purchases can start only after initialization
	/// has succeeded.
	/// </summary>
	IStoreController controller;

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;

		foreach (Product p in controller.products.all)
		{
			for (int i = 0; i < iaps.Count; i++)
			{
				// Products are matched by store-specific id, and a product with no matching entry
				// leaves every label unchanged. The ad-free entry shows a check mark instead of a
				// price once owned.
				if (iaps[i].sku == p.definition.storeSpecificId)
				{
					if (iaps[i].sku.Equals("com.pepelineadventures.adfree") && GameManager.AA.AdFree)
						iaps[i].label.text = "✔";
					else
						iaps[i].label.text = p.metadata.localizedPriceString;
					break;
				}
			}
		}
		UnityEngine.Debug.Log("Billing initialize ok");
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		UnityEngine.Debug.Log("Billing failed to initialize!");
		switch (error)
		{
			case InitializationFailureReason.AppNotKnown:
				Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				// Ask the user if billing is disabled in device settings.
				UnityEngine.Debug.Log("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				// Developer configuration error; check product metadata.
				UnityEngine.Debug.Log("No products available for purchase!");
				break;
		}
	}

	void OnEnable()
	{
		FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
	}

	void OnDisable()
	{
		FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
	}

	void Awake()
	{
		string str = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(str);

        foreach (iap iap in iaps)
		{
			// The ad-free product is bought once and stays owned; every other entry is consumable
			// and can be bought again.
			if (iap.sku.Equals("com.pepelineadventures.adfree"))
				builder.AddProduct(iap.sku, ProductType.NonConsumable, new IDs{{iap.sku,GooglePlay.Name}});
			else
				builder.AddProduct(iap.sku, ProductType.Consumable, new IDs{{iap.sku,GooglePlay.Name}});
		}
		// Initialization finishes later and ends in either OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	// Use this for initialization
	void Start()
	{


		// Entry 4 is treated as the ad-free product here and in the purchase handlers, so the
		// inspector list must keep it at that index and hold at least seven entries.
		if (GameManager.AA.AdFree)
		{
			iaps [4].button.GetComponentInChildren<Text>().text = "✔";
			iaps [4].button.enabled = false;
		} else
			iaps [4].button.onClick.AddListener (delegate { Purchase(4); });

        iaps [0].button.onClick.AddListener (delegate { Purchase(0); });
		iaps [1].button.onClick.AddListener (delegate { Purchase(1); });
		iaps [2].button.onClick.AddListener (delegate { Purchase(2); });
		iaps [3].button.onClick.AddListener (delegate { Purchase(3); });
		iaps [5].button.onClick.AddListener (delegate { Purchase(5); });
		iaps [6].button.onClick.AddListener (delegate { Purchase(6); });

		facebook.GetComponent<Button> ().onClick.AddListener (delegate {FacebookShare();});
	}

	void Purchase(int index)
	{
		Debug.Log ("Purchase SKU: " + index);
		currentSKU = iaps [index].sku;
		// The product is taken by the same index from the store's product list, so that list's
		// order must match iaps.
		controller.InitiatePurchase (controller.products.all [index]);
	}

	IEnumerator LoadSceneAsync (string scene)
	{	
		// Save current game
		DataManager.Save();
		loading.SetActive (true);
		yield return new WaitForSeconds (1);
		AsyncOperation async = SceneManager.LoadSceneAsync (scene);

		// Holding activation lets the load finish in the background; Unity reports progress 0.9
		// when loading is done and only activation remains.
		async.allowSceneActivation = false;

		while (async.progress < 0.9f)
			yield return null;
	
		async.allowSceneActivation = true;
	}

	/// <summary>
	/// What is granted depends on currentSKU. Returning Complete tells Unity IAP the purchase is
	/// fully processed, so it is not reported again on a later launch.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        if (PlayGameServices.isSignedIn())
            PlayGameServices.unlockAchievement("ACHIEVEMENT_PURCHASE_ID", true);

        if (currentSKU.Equals("com.pepelineadventures.adfree"))
		{
			GameManager.AA.AdFree = true;
			iaps [4].button.GetComponentInChildren<Text>().text = "✔";
			iaps [4].button.enabled = false;
		} else if (currentSKU.Equals("com.pepelineadventures.unlock"))
		{
			// Unlocks the stage at CurrentStageID, then saves and reloads the level select scene.
			GameManager.AA.Stages [GameManager.AA.CurrentStageID].Unlock = true;
			StartCoroutine (LoadSceneAsync ("LevelSelect"));
		} else if (currentSKU.Equals("com.pepelineadventures.starterpack"))
		{
			GameManager.AA.AvailableHints += 5;
			GameManager.AA.TotalMedals += 10;
			GameManager.AA.AdFree = true;
			iaps [4].button.GetComponentInChildren<Text> ().text = "✔";
			iaps [4].button.enabled = false;
			GameManager.AA.TotalStars += 20;
			PlayerPrefs.SetInt ("StarterPack", 1);
			// SendMessage with DontRequireReceiver does nothing if no component on the camera has
			// SetStarterPack.
			GameObject.FindWithTag("MainCamera").SendMessage("SetStarterPack", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			for (int i = 0; i < iaps.Count; i++)
			{
				if (iaps [i].sku.Equals (currentSKU))
				{
					if (iaps [i].type == IAPType.Hint)
					{
						// Counts the label up one step at a time to the new total; all steps run
						// within one frame, so only the last value is seen: 3 hints plus 5 leaves
						// "8".
						int tmp = GameManager.AA.AvailableHints;
						GameManager.AA.AvailableHints += iaps [i].amount;
						while (tmp < GameManager.AA.AvailableHints)
						{
							tmp++;
							hints.text = tmp + string.Empty;
						}
					}		
					if (iaps [i].type == IAPType.Medal)
					{
						GameManager.AA.TotalMedals += iaps [i].amount;
						if (PlayGameServices.isSignedIn())
							PlayGameServices.submitScore("LEADERBOARD_MEDALS_ID", GameManager.AA.TotalMedals, string.Empty);
					}
					break;
				}
			}
		}
		DataManager.Save ();
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product item, PurchaseFailureReason r) {
		// The reason is matched by its text. If the ad-free product was being bought, ownership is
		// granted anyway and the button is shown as owned.
		if (r.ToString().Contains("Item Already Owned")) {
			if (currentSKU.Equals("com.pepelineadventures.adfree"))
			{
				GameManager.AA.AdFree = true;
				iaps [4].button.GetComponentInChildren<Text>().text = "✔";
				iaps [4].button.enabled = false;
			}
			DataManager.Save ();
		}
		UnityEngine.Debug.Log("purchaseFailedEvent: " + item.definition.id + ", response: " + r);
	}

	/// <summary>
	/// On Facebook Share Button click
	/// </summary>
	void FacebookShare()
	{
		var parameters = new Dictionary<string, object>();
		parameters.Add( "contentURL","https://play.google.com/store/apps/details?id=com.fenterio.pepelineadventures" );
		parameters.Add( "title", "PepeLine Adventures" );
		parameters.Add( "imageURL","http://www.studio.example/pepeline/pla_256.png" );
		parameters.Add( "description", "Let's begin a very exciting journey to help Pepe and Line meet again. Because of the wicked witch, they have been lost in a fairy world." );


		FacebookAndroid.showFacebookShareDialog( parameters);
	}

	void FacebookShareStatus (bool flag)
	{
		if (flag)
		{
			// Stores the share time in the units toEpochTime returns; Update compares it with
			// facebookInterval in those same units.
			GameManager.AA.LastTimeFacebook = DateTime.Now.toEpochTime ();
			GameManager.AA.AvailableHints++;
			facebook.GetComponentInChildren<Text>().text = "✔";
			facebook.GetComponent<Button>().enabled = false;
			if (PlayGameServices.isSignedIn())
				PlayGameServices.unlockAchievement("ACHIEVEMENT_FACEBOOK_SHARE_ID", true);
			DataManager.Save ();
		} else
			facebook.GetComponentInChildren<Text>().text = "Error";
	}

	void shareDialogSucceededEvent( string postId )
	{
		if (postId != null && postId != string.Empty)
			FacebookShareStatus (true);
		else
			FacebookShareStatus (false);
		UnityEngine.Debug.Log( "dialogCompletedWithUrlEvent: " + postId );
	}

	void Update () 
	{
		// Nothing is refreshed while the store panel is hidden.
		if (!panelIAP.activeSelf)
				return;

		hints.text = GameManager.AA.AvailableHints + string.Empty;

		// The button reopens once facebookInterval has passed since LastTimeFacebook. Until then,
		// or while the button object is inactive, it shows a check mark and stays disabled.
		if (facebook.activeSelf && GameManager.AA.LastTimeFacebook + facebookInterval < DateTimeExtensions.toEpochTime (DateTime.Now)) {
			facebook.GetComponent<Button> ().enabled = true;
			facebook.GetComponentInChildren<Text> ().text = "OK";
		} else {
			facebook.GetComponentInChildren<Text>().text = "✔";
			facebook.GetComponent<Button> ().enabled = false;
		}
	}		
}
