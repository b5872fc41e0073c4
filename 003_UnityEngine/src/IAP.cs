/*
 * Runs in-app purchases for the store chosen by Constants.IAP_VERSION and grants what was bought.
 * Start makes the first IAP the persistent singleton, sets up that store's plugin and events, and
 * only then enables buying. Purchased grants whatever is in goldAmount, gemAmount and consumables,
 * so those fields must be filled before a purchase completes. The store's answer comes back
 * through Purchased (directly or via IAP_purchasedItemSuccessEvent), Error or PurchaseCancelled.
 * Purchased credits the profile, reports to the analytics services, refreshes the UI and clears
 * the pending values through ResetProducts, so the next purchase starts from zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAP : MonoBehaviour
{
	private const string PVP_PREFIX = "pvp_";
	/// <summary>
	/// Raised by ProductReceived for each product the store reports; skipped while it has no
	/// subscriber.
	/// </summary>
	public IAP.ProductReceveidEvent OnProductReceived;
	public static IAP instance;
	public bool onlyRequest = true;
	/// <summary>
	/// False until Start finishes and whenever Enable(false) is called; BuyProduct returns early
	/// while it is false.
	/// </summary>
	private bool ableToBuy;
	/// <summary>
	/// Gold granted by the next successful Purchased call; zero means the purchase grants no gold.
	/// ResetProducts sets it back to zero.
	/// </summary>
	public int goldAmount;
	public int gemAmount;
	/// <summary>
	/// Pending consumables; on purchase each entry adds its qt to the PlayerPrefs counter keyed by
	/// its id plus "_QT".
	/// </summary>
	public List<PromoProduct> consumables;
	private Flurry analytics;
	private GameObject globalsTarget;
	/// <summary>
	/// Store SKUs for the gold packs; each starts with the value of PVP_PREFIX.
	/// </summary>
	private string[] m_productsGoldRegular = new string[]
	{
		"pvp_dd_gold_pack_01",
		"pvp_dd_gold_pack_02",
		"pvp_dd_gold_pack_03",
		"pvp_dd_gold_pack_04",
		"pvp_dd_gold_pack_05",
		"pvp_dd_gold_pack_06"
	};
	private string[] m_productsGemRegular = new string[]
	{
		"pvp_dd_gems_pack_01",
		"pvp_dd_gems_pack_02",
		"pvp_dd_gems_pack_03",
		"pvp_dd_gems_pack_04",
		"pvp_dd_gems_pack_05",
		"pvp_dd_gems_pack_06"
	};
	/// <summary>
	/// The gold SKUs followed by the gem SKUs, in the same order as the two arrays above.
	/// </summary>
	private string[] m_productsIOS = new string[]
	{
		"pvp_dd_gold_pack_01",
		"pvp_dd_gold_pack_02",
		"pvp_dd_gold_pack_03",
		"pvp_dd_gold_pack_04",
		"pvp_dd_gold_pack_05",
		"pvp_dd_gold_pack_06",
		"pvp_dd_gems_pack_01",
		"pvp_dd_gems_pack_02",
		"pvp_dd_gems_pack_03",
		"pvp_dd_gems_pack_04",
		"pvp_dd_gems_pack_05",
		"pvp_dd_gems_pack_06"
	};
	/// <summary>
	/// Store-specific product IDs, three per list, exposed as public arrays.
	/// </summary>
	public string[] productsPlayphoneGold = new string[]
	{
		"2977",
		"2978",
		"2979"
	};
	public string[] productsPlayphoneGem = new string[]
	{
		"2980",
		"2981",
		"2982"
	};
	public string[] productsAmazon = new string[]
	{
		"monstrodd_gold_pack1",
		"monstrodd_gold_pack2",
		"monstrodd_gold_pack4"
	};
	public string[] productsSamsung = new string[]
	{
		"000000067185",
		"000000067186",
		"000000067187"
	};
	public string[] productsGoldRegular
	{
		get
		{
			return this.m_productsGoldRegular;
		}
	}
	public string[] productsGemRegular
	{
		get
		{
			return this.m_productsGemRegular;
		}
	}
	public string[] productsIOS
	{
		get
		{
			return this.m_productsIOS;
		}
	}
	private void Start()
	{
		// A second IAP returns here and never sets ableToBuy, so its BuyProduct does nothing. Only
		// the first instance sets up stores and receives events.
		if (IAP.instance != null)
		{
			return;
		}
		IAP.instance = this;
		// Keeps the singleton alive across scene loads, so instance stays valid.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		if (GameObject.Find("Analytics") != null)
		{
			this.analytics = GameObject.Find("Analytics").GetComponent<Flurry>();
		}
		// For GPLAY, the manager and listener components are added to this object before
		// GoogleIAB.init is called.
		if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.GPLAY)
		{
			base.gameObject.AddComponent<GoogleIABManager>();
			base.gameObject.AddComponent<GoogleIABEventListener>();
			GoogleIAB.init(Constants.GOOGLEPLAY_PUBLIC_KEY);
		}
		else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON)
		{
		}
		else if (Constants.IAP_VERSION != Constants.IAP_VERSIONS.PLAYPHONE)
		{
			if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNG)
			{
				IAPSamsung.initIAP(Constants.SAMSUNG_APPS_GROUP_ID, Constants.SAMSUNG_APPS_VERSION_DEV, true);
				// The handlers are attached to static events, so results for every Samsung request
				// arrive on this instance.
				IAPSamsungManager.retrieveItemInfoSuccessEvent += new Action<List<IAPSamsungItem>>(this.IAP_retrieveItemInfoSuccessEvent);
				IAPSamsungManager.retrieveItemInfoFailureEvent += new Action<string>(this.IAP_retrieveItemInfoFailureEvent);
				IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += new Action<List<IAPSamsungItem>>(this.IAP_retrievePurchasedItemInfoSuccessEvent);
				IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += new Action<string>(this.IAP_retrievePurchasedItemInfoFailureEvent);
				IAPSamsungManager.purchasedItemSuccessEvent += new Action<string>(this.IAP_purchasedItemSuccessEvent);
				IAPSamsungManager.purchasedItemFailureEvent += new Action<string>(this.IAP_purchasedItemFailureEvent);
				IAPSamsung.requestProductData(10);
			}
		}
		// Set last, so purchases are allowed only after the chosen store's setup calls have run.
		this.ableToBuy = true;
	}
	public void TestPurchase(string productID)
	{
		Debug.Log("Test purchase");
	}
	/// <summary>
	/// Always queries through GoogleIAB, whatever IAP_VERSION is.
	/// </summary>
	public void RequestProducts(string[] productIDs)
	{
		GoogleIAB.queryInventory(productIDs);
	}
	public void RequestProduct(string productID)
	{
		// Marks the query as request-only and stores the SKU in lastProductID before the
		// single-item inventory query.
		this.onlyRequest = true;
		this.lastProductID = productID;
		string[] skus = new string[]
		{
			productID
		};
		GoogleIAB.queryInventory(skus);
	}
	public void BuyProduct(string productID)
	{
		// This runs before the ableToBuy check, so onlyRequest becomes false even when the
		// purchase is refused.
		this.onlyRequest = false;
		if (!this.ableToBuy)
		{
			return;
		}
		Debug.Log("BUYPRODUCT: " + productID);
		// The progress popup opens before the store call. It is later replaced by the success or
		// failure popup, or dismissed by PurchaseCancelled.
		PopUpManager.GetInstance().BuyProductPopup();
		if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.GPLAY)
		{
			GoogleIAB.purchaseProduct(productID);
		}
		else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON)
		{
		}
		else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNG)
		{
			IAPSamsung.purchaseProduct(productID);
			IAPSamsung.showProgressDialog(true);
		}
		else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.PLAYPHONE)
		{
		}
	}
	public void PurchaseCancelled()
	{
		// Clears the pending rewards so a later purchase does not grant them.
		this.ResetProducts();
		PopUpManager.GetInstance().Dismiss();
	}
	private void BuyAfterRequest(string productID)
	{
	}
	public void RestoreAllTransactions()
	{
	}
	public void Enable(bool enable)
	{
		this.ableToBuy = enable;
	}
	public void ValidationSuccess()
	{
	}
	public void RequestReceived(string productString)
	{
	}
	/// <summary>
	/// For stores that report no order or receipt: both are passed as empty strings and the
	/// signature as null.
	/// </summary>
	public void Purchased(string productID, int quantity)
	{
		this.Purchased(productID, quantity, string.Empty, string.Empty, null);
	}
	public void Purchased(string productID, int quantity, string orderId, string receipt, string signature = null)
	{
		Debug.Log("PURCHASED!!!!!!!!!!!!");
		// A non-positive quantity returns before any popup, grant or reset, so the pending rewards
		// stay set.
		if (quantity <= 0)
		{
			return;
		}
		PopUpManager.GetInstance().PurchasedSucessPopup();
		if (this.analytics != null)
		{
			this.analytics.AddData(Constants.FLURRY_IAP, productID);
			this.analytics.SendData(Constants.FLURRY_PURCHASE);
		}
		// Reports with transactionState 1, using orderId as the reference ID.
		this.SendPurchaseToMAT(productID, orderId, receipt, 1, signature);
		GameObject pushwoosh = GameObject.Find("Pushwoosh");
		if (pushwoosh != null)
		{
			pushwoosh.GetComponent<PushNotificationsAndroid>().setIntTag("payer", 1);
		}
		Upsight.trackInAppPurchase(productID, 1, UpsightAndroidPurchaseResolution.Bought, 1.0, receipt, "Google");
		// Gold and gems are checked separately, so one purchase can grant both.
		if (this.goldAmount != 0)
		{
			Profile.AddGold(this.goldAmount);
			EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_IAP, Constants.ANALYTICS_ACT_BUY_GOLD, productID, (long)this.goldAmount, true);
			EasyAnalytics.Instance.sendTransaction(productID, 0L, string.Empty, 0L, 0L, "gold", productID, productID, 0L, 1, "IAP_GOLD", true);
		}
		if (this.gemAmount != 0)
		{
			Profile.AddGem(this.gemAmount);
			EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_IAP, Constants.ANALYTICS_ACT_BUY_GEMS, productID, (long)this.gemAmount, true);
			EasyAnalytics.Instance.sendTransaction(productID, 0L, string.Empty, 0L, 0L, "gems", productID, productID, 0L, 1, "IAP_GEMS", true);
		}
		if (this.consumables.Count > 0)
		{
			foreach (PromoProduct current in this.consumables)
			{
				// Example: with 2 owned and qt 3, the stored count becomes 5. It is saved after
				// each item.
				int owned = PlayerPrefs.GetInt(current.id + "_QT", 0);
				PlayerPrefs.SetInt(current.id + "_QT", owned + current.qt);
				PlayerPrefs.Save();
				EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_IAP, Constants.ANALYTICS_ACT_BUY_CONSUMABLE, productID, (long)current.qt, true);
				EasyAnalytics.Instance.sendTransaction(productID, 0L, string.Empty, 0L, 0L, string.Empty, productID, current.id, 0L, current.qt, "IAP_CONSUMABLE", true);
			}
			// The potion cards are refreshed only in the "dungeon 1" scene. Every grid child that
			// has a card_item_potion gets UpdateQtLabels sent to its Button_buy.
			if (Application.loadedLevelName == "dungeon 1")
			{
				GameObject itemsPanel = GameObject.Find("01PanelItems");
				if (itemsPanel != null)
				{
					Transform grid = itemsPanel.transform.FindChild("UIGrid");
					if (grid != null)
					{
						for (int i = 0; i < grid.childCount; i++)
						{
							Transform potionCard = grid.GetChild(i).FindChild("card_item_potion");
							if (potionCard != null)
							{
								potionCard.FindChild("Button_buy").SendMessage("UpdateQtLabels");
							}
						}
					}
				}
			}
		}
		if (GameObject.Find("_Main Camera") != null)
		{
			this.globalsTarget = GameObject.Find("_Main Camera");
			// RequireReceiver makes Unity log an error if no component on the camera handles
			// UpdateGoldUI.
			this.globalsTarget.SendMessage("UpdateGoldUI", SendMessageOptions.RequireReceiver);
		}
		// Runs last, after every grant and report has read the pending values.
		this.ResetProducts();
	}
	public void ResetProducts()
	{
		this.goldAmount = 0;
		this.gemAmount = 0;
		this.consumables = new List<PromoProduct>();
	}
	public void RestoreSuccessfull()
	{
	}
	public void Error(string errorTitle, string error)
	{
		PopUpManager.GetInstance().PurchasedFailedPopup();
	}
	public void IAP_retrieveItemInfoSuccessEvent(List<IAPSamsungItem> ItemList)
	{
	}
	public void IAP_retrieveItemInfoFailureEvent(string Error)
	{
	}
	public void IAP_retrievePurchasedItemInfoSuccessEvent(List<IAPSamsungItem> PurchasedItemList)
	{
	}
	public void IAP_retrievePurchasedItemInfoFailureEvent(string Error)
	{
	}
	public void IAP_purchasedItemSuccessEvent(string ProductID)
	{
		// Samsung reports success with an ID only, so the purchase is treated as quantity 1 with
		// no order or receipt.
		this.Purchased(ProductID, 1);
	}
	public void IAP_purchasedItemFailureEvent(string ErrorString)
	{
		Debug.Log(ErrorString);
		// Error shows the generic failure popup.
		this.Error(Localization.instance.Get("STR_IAP_FAIL_TITLE"), Localization.instance.Get("STR_IAP_FAIL"));
	}
	public void ProductReceived(IAPProduct product)
	{
		if (this.OnProductReceived != null)
		{
			this.OnProductReceived(product);
		}
	}
	public void SendPurchaseToMAT(string productId, string referenceId, string receipt, int transactionState, string signature)
	{
		MATBinding.SetUserId(EasyAnalytics.Instance.getClientId());
		// A single item is reported with unit price, quantity and revenue all fixed at 1, whatever
		// the product.
		MATItem item = new MATItem { name = productId, unitPrice = 1.0, quantity = 1, revenue = 1.0 };
		MATItem[] items = new MATItem[] { item };
		Debug.Log(string.Format("SendPurchaseToMAT productId: {0} , transactionState: {1} ,referenceId: {2}, ,receipt: {3} ", new object[]
		{
			productId,
			transactionState,
			referenceId,
			receipt
		}));
		MATBinding.MeasureActionWithEventItems("purchase", items, items.Length, referenceId, 1.0, null, transactionState, receipt, signature);
	}
	private string lastProductID = string.Empty;
	public delegate void ProductReceveidEvent(IAPProduct product);
}
