using UnityEngine;

/// <summary>
/// Scene 0: InitPlugins with its intro and loading screens, and the service objects that live on
/// across scenes.
/// </summary>
public static class BootScene
{
	public static void Build()
	{
		InitPlugins init = B.Add<InitPlugins>("InitPlugins", null);
		init.intro = B.Go("Intro", init.gameObject);
		init.loading = B.Off(B.Go("Loading", init.gameObject));

		GameObject iap = B.Go("IABAndroidManager");
		iap.AddComponent<IAP>();
		PromoIAP promo = iap.AddComponent<PromoIAP>();
		promo.promoProducts = new PromoProduct[] { Promo("promo_potions", "cons_potion_hp", 3), Promo("promo_potions", "cons_potion_mana", 2) };

		B.Add<PlayHavenPlugin>("PlayHavenPlugin", null);
		B.Add<StartAppHomePlugin>("StartAppHomePlugin", null);
		B.Add<QuestsManager>("QuestsManager", null);
		GameObject share = B.Go("ShareManager");
		share.AddComponent<ShareManager>();
		share.AddComponent<Diffusion>();
		B.Add<PushNotificationsAndroid>("Pushwoosh", null);
		B.Add<DebugZenneliaManager>("DebugZenneliaManager", null);
	}

	static PromoProduct Promo(string productID, string id, int qt)
	{
		PromoProduct p = new PromoProduct();
		p.productID = productID;
		p.id = id;
		p.qt = qt;
		return p;
	}
}
