using UnityEngine;

/// <summary>
/// The screen Globals.PlayerDied shows: Revive charges the player's respawn cost and resumes the
/// level; Give Up ends it as a defeat.
/// </summary>
public class ReviveScreen : MonoBehaviour
{
	public UILabel costLabel;

	void OnEnable()
	{
		if (Globals.thePlayerController != null) {
			costLabel.text = Globals.thePlayerController.respawnCost.cost.ToString();
		}
	}

	void ReviveButton()
	{
		PlayerController player = Globals.thePlayerController;
		if (!Profile.CheckCurrency(player.respawnCost, true) || !player.Revive(player.respawnCost)) {
			return;
		}
		gameObject.SetActiveRecursively(false);
		Globals.paused = false;
		Time.timeScale = 1f;
		Globals.m_instance.UpdateGoldUI();
	}

	void GiveUpButton()
	{
		gameObject.SetActiveRecursively(false);
		Globals.LostGame();
	}
}
