/*
 * Checks purchase, price, ad and quit flows against stubs that record each request. An unanswered
 * buy ends in Purchase failed, and currency changes only when the test itself raises the matching
 * success event.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J23 and J24: purchases through IAP and the billing stand-in; ads, free gold and quitting.</summary>
public class PurchaseTests : GameTest
{
	[Fact]
	public void PackPurchasesAreAnsweredUnpaidAndOnlyATestsSuccessCredits()
	{
		OpenStore();
		int gold = Profile.gold;
		// Buying sends purchaseProduct for the pack but credits nothing. Only the raised success
		// event adds the pack's value to gold and to the HUD label, padded to five digits.
		Run("click 04Gold01/card_item_gold/Button_buy");
		Assert.Contains("purchaseProduct pvp_dd_gold_pack_01", GoogleIAB.Requests);
		Assert.Equal("Purchase failed", Text("PopUp/Title"));
		Assert.Equal(gold, Profile.gold);

		GoogleIABManager.RaisePurchaseSucceeded("pvp_dd_gold_pack_01", "order", "receipt", "signature");
		Assert.Equal(gold + Constants.IAP_GOLD_PACK_VALUE[0], Profile.gold);
		Assert.Equal("Thank you!", Text("PopUp/Title"));
		Assert.Equal((gold + Constants.IAP_GOLD_PACK_VALUE[0]).ToString("00000"), Text("HUD/GoldLabel"));

		Run("click 05Gems01/card_item_gem/Button_buy");
		int gems = Profile.gem;
		// Calling IAP.Purchased directly leaves gems unchanged; the billing manager's success
		// event credits the first gem pack.
		IAP.instance.Purchased("pvp_dd_gems_pack_01", 0);
		Assert.Equal(gems, Profile.gem);
		GoogleIABManager.RaisePurchaseSucceeded("pvp_dd_gems_pack_01", "order", "receipt", "signature");
		Assert.Equal(gems + Constants.IAP_GEM_PACK_VALUE[0], Profile.gem);
	}

	[Fact]
	public void TournamentStorePacksAskBillingAndAGoldPackCreditsOnlyItsValue()
	{
		Play("tournament");
		Run("tick 3", "click TabGems", "click GemPack1/card_item_gem/Button_buy");
		Assert.Contains("purchaseProduct pvp_dd_gems_pack_01", GoogleIAB.Requests);
		Assert.Equal("Purchase failed", Text("PopUp/Title"));
		int gold = Profile.gold, gems = Profile.gem;
		Run("click PopUp/ButtonOk", "click TabGold", "click GoldPack1");
		Assert.Equal("Purchase failed", Text("PopUp/Title"));
		// Success for the first gold pack, raised from the tournament store, adds only its gold
		// value and leaves gems alone.
		GoogleIABManager.RaisePurchaseSucceeded(Constants.IAP_GOLD_PACK1, "order", "receipt", "signature");
		Assert.Equal(gold + Constants.IAP_GOLD_PACK_VALUE[0], Profile.gold);
		Assert.Equal(gems, Profile.gem);
	}

	[Fact]
	public void PricesReachOnlyTheirCardAndPromoConsumablesAddToSavedQuantities()
	{
		OpenStore();
		// A price for pack 02 relabels only that card; pack 01 keeps Buy.
		GoogleIABManager.RaiseQueryInventorySucceeded(new Dictionary<string, string> { { "pvp_dd_gold_pack_02", "$4.99" } });
		Assert.Equal("$4.99", Text("04Gold02/card_item_gold/Button_buy/Label"));
		Assert.Equal("Buy", Text("04Gold01/card_item_gold/Button_buy/Label"));

		// The promo adds to saved quantities: 2 health potions become 5 and the card shows 5,
		// while mana potions read 2.
		PlayerPrefs.SetInt("cons_potion_hp_QT", 2);
		UpsightManager.RaiseMakePurchase("promo_potions");
		Assert.Contains("purchaseProduct promo_potions", GoogleIAB.Requests);
		GoogleIABManager.RaisePurchaseSucceeded("promo_potions", "order", "receipt", "signature");
		Assert.Equal(5, PlayerPrefs.GetInt("cons_potion_hp_QT"));
		Assert.Equal(2, PlayerPrefs.GetInt("cons_potion_mana_QT"));
		Assert.Equal("5", Text("000Consumable01/card_item_potion/label_qt"));
	}

	[Fact]
	public void FreeGoldAsksThenNoVideoIsAvailableAndOnlyARewardEventPays()
	{
		OpenStore();
		int gold = Profile.gold;
		// The Vungle button asks first, then reports no video and pays nothing. Gold changes only
		// when a hide event arrives while the freegold ad type is set.
		Run("click ButtonFreeGoldVungle");
		Assert.Equal("Watch a video to get 50 gold?", Text("PopUp/Text"));
		Run("click PopUp/ButtonOk");
		Assert.Equal("No video is available right now. Try again later.", Text("PopUp/Text"));
		Assert.Equal(gold, Profile.gold);

		Run("click PopUp/ButtonOk");
		StartPlay();
		Run("click ButtonFreeGoldInGame", "click PopUp/ButtonCancel");
		Assert.Equal(AdsManager.Type.freegold, AdsManager.type);
		HZVideoAd.RaiseDisplay("hide", "default");
		Assert.Equal(gold + Constants.VUNGLE_GOLD_REWARD, Profile.gold);
		Assert.Equal("You received 50 gold.", Text("PopUp/Text"));
	}

	[Fact]
	public void ContentRequestsFallBackAndQuitWaitsForTheAd()
	{
		Boot();
		Run("load boot", "tick 3");
		// Counts earlier interstitial requests so only new ones are compared. The promo-win
		// request adds none, and rate-game adds one and an AdMob request. A ContentDismissed
		// dismissal adds another, but NoThanks adds none.
		int interstitials = HeyzapAds.Requests.FindAll(r => r == "interstitial show default").Count;
		PlayHavenPlugin.instance.Request(Constants.PLAYHAVEN_PROMO_WIN);
		Assert.Equal(interstitials, HeyzapAds.Requests.FindAll(r => r == "interstitial show default").Count);
		PlayHavenPlugin.instance.Request(Constants.PLAYHAVEN_RATE_GAME);
		Assert.Equal(interstitials + 1, HeyzapAds.Requests.FindAll(r => r == "interstitial show default").Count);
		Assert.Contains(Constants.ADMOB_INTERSTITIAL_ID, AdMobAndroid.requests);
		UpsightManager.RaiseContentDismissed("rate_game", "NoThanks");
		Assert.Equal(interstitials + 1, HeyzapAds.Requests.FindAll(r => r == "interstitial show default").Count);
		UpsightManager.RaiseContentDismissed("rate_game", "ContentDismissed");
		Assert.Equal(interstitials + 2, HeyzapAds.Requests.FindAll(r => r == "interstitial show default").Count);

		Assert.False(EngineHost.quitRequested);
		Run("click ButtonQuit");
		Assert.True(EngineHost.quitRequested);
	}
}
