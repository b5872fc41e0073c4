using UnityEngine;

/// <summary>
/// The main menu: MainMenu, the about panel, the PopUp panel, the back key handler, the play
/// services buttons and the menu's buttons to the service objects.
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		B.Go("MenuFlag");
		GameObject cam = B.Tagged(B.Go("MenuCamera"), "MainCamera");
		cam.AddComponent<Camera>();
		Shader effects = Shader.Find("Hidden/ImageEffects");
		cam.AddComponent<ColorCorrectionEffect>().shader = effects;
		cam.AddComponent<EdgeDetectEffect>().shader = effects;
		cam.AddComponent<GrayscaleEffect>().shader = effects;

		B.Add<MainMenu>("MainMenu", null);
		B.Add<BackButtonHandler>("BackButtonHandler", null);
		PopUp(null);

		GameObject about = B.Off(B.Go("Panel_about"));
		B.Label("AboutText", about).gameObject.AddComponent<AboutText>();
		// The back button (a tap or the back key's Send) clicks the panel, which switches itself off.
		UIButtonActivate close = about.AddComponent<UIButtonActivate>();
		close.target = about;
		close.state = false;
		B.Tagged(B.Button("ButtonAboutBack", about, about, "OnClick"), "BackButton");
		B.Button("ButtonAbout", null, null, string.Empty).AddComponent<UIButtonActivate>().target = about;

		PlayServicesButton("ButtonChallenges", PlayServicesMenuButton.ButtonType.Challenges);
		PlayServicesButton("ButtonAchievements", PlayServicesMenuButton.ButtonType.Achievements);
		B.Button("ButtonQuests", null, GameObject.Find("QuestsManager"), "Initialize");
		B.Button("ButtonListFiles", null, GameObject.Find("ShareManager"), "ListFiles");
		B.Button("ButtonMoreGames", null, GameObject.Find("PlayHavenPlugin"), "MoreGames");
		B.Button("ButtonQuit", null, GameObject.Find("StartAppHomePlugin"), "StartAppQuit");
	}

	static void PlayServicesButton(string name, PlayServicesMenuButton.ButtonType type)
	{
		GameObject go = B.Button(name, null, null, string.Empty);
		B.Sprite("Icon", go);
		go.AddComponent<TweenScale>().enabled = false;
		go.AddComponent<PlayServicesMenuButton>().type = type;
	}

	/// <summary>The PopUp panel that PopUpManager fills; every button of it answers the back key.</summary>
	public static PopUpManager PopUp(GameObject parent)
	{
		PopUpManager manager = B.Add<PopUpManager>("PopUpManager", parent);
		GameObject panel = B.Off(B.Go("PopUp", manager.gameObject));
		manager.popUp = panel;
		manager.titleLabel = B.Label("Title", panel);
		manager.textLabel = B.Label("Text", panel);
		manager.rewardGoldLabel = B.Label("RewardGold", panel);
		manager.rewardGemLabel = B.Label("RewardGem", panel);
		manager.backButton = B.Tagged(B.Button("ButtonBack", panel, manager.gameObject, "BackButton"), "BackButton");
		manager.cancelButton = B.Tagged(B.Button("ButtonCancel", panel, manager.gameObject, "CancelButton"), "BackButton");
		manager.okButton = B.Tagged(B.Button("ButtonOk", panel, manager.gameObject, "OkButton"), "BackButton");
		return manager;
	}
}
