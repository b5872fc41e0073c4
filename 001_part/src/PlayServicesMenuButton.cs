/*
 * Sets a menu button's look from its ButtonType. Show and Hide swap the sprite for Authenticate
 * and Challenges. For Achievements, Signout, Events, LeaderBoard and LeaderBoardChilds they enable
 * or disable the UIButton and play the tween forward or in reverse. The type none does nothing.
 * Start shows or hides the Challenges button from ChallengeManager's state.
 */
using UnityEngine;

public class PlayServicesMenuButton : MonoBehaviour {
	
	public enum ButtonType { none, Authenticate, Signout, Achievements, Events, LeaderBoard, LeaderBoardChilds, Challenges };
	public ButtonType type = ButtonType.none;
	
	UITweener tween;
	UIButton button;
	UISprite sprite;
	
	void Awake() {
		tween = GetComponent<UITweener>();
		
		// The child sprite is fetched only for the two types that swap sprites, and only those
		// types use it in Show and Hide.
		if(type == ButtonType.Authenticate || type==ButtonType.Challenges) {
			sprite = GetComponentInChildren<UISprite>();
		}
		
		button = GetComponent<UIButton>();
		
		
	}
	
	void Start() {
		
		if(type == ButtonType.Challenges) {
			
			if(ChallengeManager.instance.State == ChallengeState.notAvailable) {
				Hide();
			}
			else {
				Show();	
			}

		}
		
		
	}
	
	public void Show() {
		if(type == ButtonType.Authenticate) {
			sprite.spriteName = "games_controller_grey";
		}
		
		if(type == ButtonType.Challenges) {
			sprite.spriteName = "games_matches_green";
		}
		
		if(type == ButtonType.Achievements || type == ButtonType.Signout || type == ButtonType.Events || type == ButtonType.LeaderBoard || type == ButtonType.LeaderBoardChilds) {
			if(button != null)
				button.enabled = true;
			
			if(tween != null)
				tween.Play();
		}
	}
	
	public void Hide() {
		if(type == ButtonType.Authenticate) {
			sprite.spriteName = "games_controller";
		}
		if(type == ButtonType.Challenges) {
			sprite.spriteName = "games_matches";
		}
		
		if(type == ButtonType.Achievements || type == ButtonType.Signout || type == ButtonType.Events || type == ButtonType.LeaderBoard || type == ButtonType.LeaderBoardChilds) {
			if(button != null)
				button.enabled = false;
			
			if(tween != null)
				tween.PlayReverse();
		}
	}
	
}
