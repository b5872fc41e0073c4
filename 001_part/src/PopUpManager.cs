using UnityEngine;

/// <summary>
/// Fills and shows the scene's PopUp panel: its title and text labels and the buttons that
/// PopUpButtons asks for. OK runs the OK action, Cancel the cancel action; either, or Back,
/// dismisses the panel. inScreen is true while the panel shows.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	public enum PopUpButtons
	{
		Ok,
		OkCancel,
		BACK_BUTTON,
		OK = Ok
	}

	static PopUpManager instance;

	public GameObject popUp;
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel rewardGoldLabel;
	public UILabel rewardGemLabel;
	public GameObject okButton;
	public GameObject cancelButton;
	public GameObject backButton;
	public bool inScreen;

	ButtonAction okAction;
	ButtonAction cancelAction;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The scene's manager.
	/// </summary>
	public static PopUpManager GetInstance()
	{
		if (instance == null) {
			instance = (PopUpManager)FindObjectOfType(typeof(PopUpManager));
		}
		return instance;
	}

	public void Show(string title, string text, PopUpButtons buttons)
	{
		Show(title, text, buttons, null, null, 0);
	}

	public void Show(string title, string text, PopUpButtons buttons, ButtonAction actionOK)
	{
		Show(title, text, buttons, actionOK, null, 0);
	}

	public void Show(string title, string text, PopUpButtons buttons, ButtonAction actionOK, ButtonAction actionCancel, float width)
	{
		Debug.Log("PopUp: " + title + " | " + text);
		okAction = actionOK;
		cancelAction = actionCancel;
		inScreen = true;
		titleLabel.text = title;
		textLabel.text = text;
		SetReward(rewardGoldLabel, 0);
		SetReward(rewardGemLabel, 0);
		okButton.SetActive(buttons != PopUpButtons.BACK_BUTTON);
		cancelButton.SetActive(buttons == PopUpButtons.OkCancel);
		backButton.SetActive(buttons == PopUpButtons.BACK_BUTTON);
		popUp.SetActive(true);
	}

	/// <summary>
	/// A message that also shows the gold and gems it rewards.
	/// </summary>
	public void ShowChallengeMessage(string title, string text, PopUpButtons buttons, ButtonAction actionOK, string icon, int gold, int gems)
	{
		Show(title, text, buttons, actionOK, null, 0);
		SetReward(rewardGoldLabel, gold);
		SetReward(rewardGemLabel, gems);
	}

	void SetReward(UILabel label, int amount)
	{
		if (label != null) {
			label.text = amount > 0 ? "+" + amount : string.Empty;
		}
	}

	public void BuyProductPopup()
	{
		Show(Localization.instance.Get("STR_IAP_WAIT_TITLE"), Localization.instance.Get("STR_IAP_WAIT"), PopUpButtons.BACK_BUTTON);
	}

	public void PurchasedSucessPopup()
	{
		Show(Localization.instance.Get("STR_IAP_SUCCESS_TITLE"), Localization.instance.Get("STR_IAP_SUCCESS"), PopUpButtons.OK);
	}

	public void PurchasedFailedPopup()
	{
		Show(Localization.instance.Get("STR_IAP_FAIL_TITLE"), Localization.instance.Get("STR_IAP_FAIL"), PopUpButtons.OK);
	}

	public void Dismiss()
	{
		inScreen = false;
		popUp.SetActive(false);
	}

	void OkButton()
	{
		ButtonAction action = okAction;
		Dismiss();
		if (action != null) {
			action.Execute();
		}
	}

	void CancelButton()
	{
		ButtonAction action = cancelAction;
		Dismiss();
		if (action != null) {
			action.Execute();
		}
	}

	void BackButton()
	{
		Dismiss();
	}
}
