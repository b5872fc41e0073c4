/*
 * Wraps the Upsight SDK in one persistent Unity object that picks store-specific keys, starts the
 * SDK, reports app opens and shows placements on request. Awake keeps only the first instance, and
 * Constants.OI_VERSION can switch every SDK call off. Upsight's results arrive through static
 * UpsightManager events subscribed in OnEnable. A failed request, or an unusual dismissal of a
 * non-promo placement, shows an HZVideoAd or HZInterstitialAd instead, and purchases made from
 * content are handed to PromoIAP.
 */
using UnityEngine;

public class PlayHavenPlugin : MonoBehaviour {
	public  static PlayHavenPlugin instance = null;
	public static bool canPauseGameplay = false;
	public GameObject requestPrefab;
	public string[] requests;
	
	private int tmpId;
	private string nextRequest;
	private bool ableToUse;
	
	#region Keys
	/// <summary>
	/// Picks the token for the store build named by Constants.IAP_VERSION; any version other than
	/// Samsung, Amazon or Playphone falls through to the Android token.
	/// </summary>
	public static string GetToken(){
		if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNG){
			return Constants.PLAYHAVEN_TOKEN_SAMSUNG;
		}
		if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON){
			return Constants.PLAYHAVEN_TOKEN_AMAZON;
		}
		if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.PLAYPHONE){
			return Constants.PLAYHAVEN_TOKEN_PLAYPHONE;
		}
		return Constants.PLAYHAVEN_TOKEN_ANDROID;
	}
	
	/// <summary>
	/// Checks the store versions in the same order as GetToken, so init receives a token and secret
	/// from the same store.
	/// </summary>
	public static string GetSecret(){
		if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNG){
			return Constants.PLAYHAVEN_SECRETKEY_SAMSUNG;
		}
		if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON){
			return Constants.PLAYHAVEN_SECRETKEY_AMAZON;
		}
		if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.PLAYPHONE){
			return Constants.PLAYHAVEN_SECRETKEY_PLAYPHONE;
		}
		return Constants.PLAYHAVEN_SECRETKEY_ANDROID;
	}
	#endregion Keys
	
	#region GameObject-related callbacks
	
	void Awake(){
		// A second copy from a reloaded scene leaves, so only the kept instance hears events.
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		instance = this;
		// With OI_VERSION set, ableToUse stays false, so Upsight is never initialised and
		// MoreGames, Request and the resume report all return without calling it.
		if(Constants.OI_VERSION){
			ableToUse = false;
		}else{
			ableToUse = true;
		}
		if(ableToUse == false){
			return;
		}
		// Initialises with the selected key pair and then reports the first app open;
		// OnApplicationPause repeats that report on each resume.
		Upsight.init(GetToken(), GetSecret(), null);
		Upsight.requestAppOpen();
	}
	
	void OnApplicationPause(bool pauseStatus) {
		// pauseStatus is false when the app comes back to the foreground.
		if(!pauseStatus && ableToUse){
			Upsight.requestAppOpen();
		}
	}
	#endregion GameObject-related callbacks
	
	/// <summary>
	/// The same five handlers are removed in OnDisable, so a disabled or destroyed object stops
	/// receiving Upsight callbacks.
	/// </summary>
	void OnEnable () {
		// Listen to all events
		UpsightManager.contentRequestLoadedEvent += contentRequestLoaded;
		UpsightManager.contentRequestFailedEvent += contentRequestFailed;
		UpsightManager.contentWillDisplayEvent += contentWillDisplay;
		UpsightManager.contentDismissedEvent += contentDismissed;
		UpsightManager.makePurchaseEvent += makePurchase;
	}
	
	void OnDisable () {
		// Remove event handlers
		UpsightManager.contentRequestLoadedEvent -= contentRequestLoaded;
		UpsightManager.contentRequestFailedEvent -= contentRequestFailed;
		UpsightManager.contentWillDisplayEvent -= contentWillDisplay;
		UpsightManager.contentDismissedEvent -= contentDismissed;
		UpsightManager.makePurchaseEvent -= makePurchase;
	}
	
	#region UpsightContentManager Event Handler
	
	void contentRequestLoaded( string placementID )
	{
	}
	
	
	void contentRequestFailed( string placementID, string error )
	{
		Debug.Log(string.Format("contentRequestFailed. placement: {0}, error: {1}", placementID, error));
		//Fallback ad calls for when Playhaven fails.
		Debug.Log("Playhaven calling chartboost 2");
		// Placements whose ID starts with "promo" get no fallback; any other placement shows the
		// "default" video ad if one is ready, otherwise a "default" interstitial.
		if(placementID.StartsWith("promo")){
		}else{
			if(HZVideoAd.isAvailable("default")){
				HZVideoAd.show("default");
			}else{
				HZInterstitialAd.show("default");
			}
		}
	}
	
	void contentWillDisplay( string placementID )
	{
	}
	
	
	void contentDismissed( string placementID, string dismissType )
	{
		Debug.Log(string.Format("contentDismissed. placement: {0}, dismissType: {1}", placementID, dismissType));
		// The dismiss types listed here count as an ordinary close and show nothing more; any
		// other type gets the same fallback as a failed request.
		if(dismissType.Equals("NoThanks") || dismissType.Equals("Launch") || dismissType.Equals("ContentUnitTriggeredDismiss") ||  dismissType.Equals("NativeCloseButtonTriggeredDismiss") || dismissType.Equals("ContentUnitTriggeredDismiss")){}
		else{
			
			//Fallback ad calls for when Playhaven refuses to show an ad.
			Debug.Log("Playhaven calling chartboost 1");
			if(placementID.StartsWith("promo")){
			}else{
				if(HZVideoAd.isAvailable("default")){
					HZVideoAd.show("default");
				}else{
					HZInterstitialAd.show("default");
				}
			}
		}
	}
	
	
	void makePurchase( UpsightPurchase purchase )
	{
		Debug.Log("makePurchase");
		// PromoIAP.instance must already exist when Upsight raises this event.
		PromoIAP.instance.Purchase(purchase.productIdentifier);
	}
	#endregion UpsightContentManager Event Handler
	
	#region rest calls
	public void MoreGames (){
		if(ableToUse == false){
			return;
		}
		// Both flags are passed to sendContentRequest as the purchase-callback and restore
		// options.
		bool requestPurchaseCallback = true;
		bool requestPurchaseRestore = true;
		Upsight.sendContentRequest("more_games", requestPurchaseCallback, requestPurchaseRestore, null);
	}
	
	/// <summary>
	/// Works the same way as MoreGames but takes any placement ID, and it also stores that ID in
	/// nextRequest and resets tmpId to 0.
	/// </summary>
	public void Request(string requestID){
		if(ableToUse == false){
			return;
		}
		bool requestPurchaseCallback = true;
		bool requestPurchaseRestore = true;
		Upsight.sendContentRequest(requestID, requestPurchaseCallback, requestPurchaseRestore, null);
		tmpId = 0;
		nextRequest = requestID;
	}
	
	#endregion rest calls
}
