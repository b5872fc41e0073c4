using UnityEngine;

public class PopUp : MonoBehaviour {
	private PopUpManager popUpManager;
	public float tempWidth;
	
	private bool withAction;
	private ButtonAction confirmationAction;
	
	private void Awake() {
		#if NGUI
		just_UIAnchor.just_adjustScale();
		#endif
	}
	
	public void CreatePopUp(string title, string description, float width) {
		
	}
	
	public void CreateFrame(float frameWidth, float frameHeight) {
		
	}
	
	public void CreatePopUpButtons(string title, string description, float width, float textOffset, ButtonAction action) {
		this.withAction = true;
		this.confirmationAction = action;
		this.CreatePopUpButtons(title, description, width, textOffset);
	}

	public void CreatePopUpButtons(string title, string description, float width, float textOffset) {
		
	}

	public void OnSelectSoundClick(){
		OnSelect();
	}
	public void OnSelect() {
	}
	
	public void OnDismiss() {
		if(withAction) {
			this.withAction = false;
		}
	}
	
	public void Confirm() {
		Debug.Log("Confirm");
	}
}
