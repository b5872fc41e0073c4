/*
 * Turns an Escape or Space key press into one back action by sending a Send message to a single
 * button. Nothing happens while the tutorial panel is active. Otherwise the first active panel
 * among pop-up, forge and about gets its first active BackButton-tagged descendant clicked.
 * Failing that, any BackButton-tagged object is clicked, and last the pause button.
 */
using UnityEngine;

public class BackButtonHandler : MonoBehaviour {
	
	private GameObject popUp;
	
	private GameObject forge;
	
	private GameObject about;
	
	private GameObject pauseButton;
	
	private GameObject tutorial;
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)) {
			
			tutorial = GameObject.Find("TutorialPanel");
			if(tutorial != null && tutorial.activeSelf == true) {
				return;
			}
			
			popUp = GameObject.Find("PopUp");
			forge = GameObject.Find("ItemForge");
			about = GameObject.Find("Panel_about");
			pauseButton = GameObject.Find("btnPause");
			
			//check for pop ups
			//this prefab per context has to have a tag BackButton to funcionate
			if(popUp != null && popUp.activeSelf == true) {
				SendClick(FindFirstChildActiveBackButton(popUp));
				return;	
			}
			
			if(forge != null && forge.activeSelf == true) {
				SendClick(FindFirstChildActiveBackButton(forge));
				return;	
			}
			
			if(about != null && about.activeSelf == true) {
				SendClick(FindFirstChildActiveBackButton(about));
				return;	
			} 
			
			
			GameObject backButton = GameObject.FindWithTag("BackButton");
			if(backButton != null) {
				SendClick(backButton);
				return;
			}
			
			// Skipped while Time.timeScale is zero, so a stopped game gets no further pause click.
			if(pauseButton != null && Time.timeScale != 0)
				SendClick(pauseButton);
		}
		
		
	}
	
	private void SendClick(GameObject button) {
		if(button == null)
			return;
		button.SendMessage("Send", SendMessageOptions.DontRequireReceiver);	
	}
	
	private GameObject FindFirstChildActiveBackButton(GameObject go){
		// GetComponentsInChildren includes the panel itself and by default leaves out inactive
		// children.
		Transform[] children = go.transform.GetComponentsInChildren<Transform>();
		foreach(Transform child in children){
			if(child.tag == "BackButton" && child.gameObject.activeSelf){
				return child.gameObject;
			}
		}
		return null;
	}

}
