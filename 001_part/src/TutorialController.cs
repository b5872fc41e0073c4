using UnityEngine;

/// <summary>
/// Drives numbered tutorial steps. It pauses the game, places the arrow and the click-catching
/// button, and saves the last completed step under TUTORIAL_KEY.
/// </summary>
public class TutorialController : MonoBehaviour
{
	// Dependant Objects
	private GameObject globalsTarget;
	private GameObject playerTarget;
	private StatController statCtrl;
	private Store store;
	private ItemSlots itemSlots;
	
	// Public
    [HideInInspector]
    public GameObject tutorialPanel;
    public GameObject tutorialBG;
    [HideInInspector]
    public GameObject arrow;
    [HideInInspector]
    public GameObject textBox;
    [HideInInspector]
    public UILabel textBoxLabel;
    [HideInInspector]
    public UISprite textBoxBG;
    [HideInInspector]
    public UISprite textBoxNext;
    [HideInInspector]
    public GameObject button;
	
	public TutorialStep[] tutorialSteps = new TutorialStep[0];
	
	// Control helper
	static float[] textBoxPositions = new float[]{0.0f,0.3f,-0.3f};
	private bool autoUpdateArrowPos;
	public int completedSteps;
    public bool tutorialOn = true;
	private bool skillUseTutorialSkipped;
	
	public TutorialStep currentStep;
    UIAnchor textBoxAnchor;

	void Awake(){
		
		// Start invisible
		tutorialPanel.SetActive(false);
		tutorialBG.SetActive(false);
		
		// Find dependant objects
		globalsTarget = GameObject.Find("_Main Camera");

        playerTarget = GameObject.FindWithTag("Player");
		statCtrl = playerTarget.GetComponent<StatController>();
		
		store = GameObject.Find("Store").GetComponent<Store>();
		itemSlots = GameObject.Find("ItemSlots").GetComponent<ItemSlots>();
        textBoxAnchor = textBox.GetComponent<UIAnchor>();
		
		completedSteps = GetCompletedSteps();

		// Overrides the inspector so the step at index 2 is finished by clicking its text box.
		// This needs at least three steps.
		tutorialSteps [2].requireButtonPressToFinish = false;
	}
	
	// Get appropriate point in tutorial based on current status
	int GetCompletedSteps(){
		int playerPref = PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0);

        if (playerPref < 2)
            return 0;
		else if(playerPref >= 4 && playerPref < 6)
			return 3;
		else if(playerPref >= 6 && playerPref <= 8
			// the above is true only if the player is not coming back from objectives screen, because then the next tutorial is after second gameover and the player will have proper PlayerPref
			) {
			return 8;
		}	
        else if (playerPref >= 8 && playerPref < 12)
        {
            return 8; // when the player is coming back from objectives screen, the PlayerPref becomes equal to the after-second-wave step, but it must be considered 8
        }
		else if(playerPref >= 12 && playerPref <= tutorialSteps.Length) {
			return tutorialSteps.Length;			
		}
		return playerPref;
	}
	
	
	// Public function to call steps in the middle of the game
	public void ShowTutorial(int step){

		if(!tutorialOn)
			return;
		// Normally only step completedSteps+1 is shown. Step 4 at completedSteps 2 is allowed and
		// sets the skip flag, and step 3 is then let through while that flag is set.
		if(step - 1 != completedSteps) {
			if(step == 4 && completedSteps == 2){ // because when the tutorial is 2 there is no AppearButton() call
				skillUseTutorialSkipped = true;
			} else if(step == 3 && skillUseTutorialSkipped) {
				// go below
			} else {
                return;
			}
		}
        // Step 9 waits until FIRST_GAME_KEY is nonzero.
        if(step == 9 && PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY, 0) == 0)
        {
            return;
        }
		// Shows the first step with a matching number. If no step matches, nothing is shown.
		for(int i = 0; i < tutorialSteps.Length; i++){
			if(tutorialSteps[i].stepNumber == step){
				ShowTutorialStep(tutorialSteps[i]);
				break;	
			}	
		}
	}
	
	void ShowTutorialStep(TutorialStep step){
		Debug.LogWarning("(TutorialController:ShowTutorialStep) Showing step " + step.stepNumber);
		currentStep = step;
		
		tutorialPanel.SetActive(true);
		tutorialBG.SetActive(true);
		
		if(currentStep.showTextBox){
			
			textBox.SetActive(true);
			
			// Position textbox
        
            textBoxAnchor.relativeOffset = new Vector2(0, textBoxPositions[(int)currentStep.textBoxPos]);
			
            // Update Text
			textBoxLabel.text = Localization.instance.Get("STR_TUTORIAL_" + step.stepNumber);
            // Disable/Enable Next Arrow
            textBoxNext.gameObject.SetActive(!currentStep.requireButtonPressToFinish);
		}
		else {	
			textBox.SetActive(false);
		}
			
		
		// Was used to update arrow during game. Now we just use a bar in the middle of the screen
		autoUpdateArrowPos = step.possibleMovingTarget;
		PositionArrowAndButton();
		
		// Pause game
		globalsTarget.SendMessage("SimplePause");
		
		// Things to do before each step is displayed
		switch(step.stepNumber){
			case 1:
				break;	
			case 4:
				// Show enough hearts to use skill
			  	int currHp = ((int)statCtrl.GetStatValue(StatType.HP));
			  	int maxHp = (int)statCtrl.GetStatMaxValue(StatType.HP);
			  	// Integer target of 40% of max HP, e.g. max 25 gives 10, so a current HP of 18
			  	// gets a -8 modifier. HP at or below the target is left alone.
			  	int hpTarget = (int)(maxHp * 0.4f);
			  	if(currHp > hpTarget){
					statCtrl.AddModifier( 
					     new StatModifier(StatType.HP, StatModifierType.STATIC, -(currHp - hpTarget))
					     );
			  	}
				globalsTarget.SendMessage("StoreButton", true);
				break;
			case 5:
				// Unequip consumables
				for(int i = 0; i < ItemSlots.ITEM_MAX_SLOTS; i++){
					itemSlots.UnequipConsumable(i);
				}
				
				// Show Potions in Store
				store.ShowItemStoreAndSnapToPotions();
				break;
			case 8:
                break;
			case 10:
				store.ShowItemStoreAndSnapToWeapons();
				break;
            case 13:
                // This currency is granted when the step is displayed, not when it is clicked.
                Profile.AddGold(Constants.TUTORIAL_GOLD_AMOUNT);
                Profile.AddGem(Constants.TUTORIAL_GEM_AMOUNT);
                break;
			case 14:
				store.ShowItemStoreAndSnapToArmor();
				break;
            case 15:
				store.ShowItemStoreAndSnapToPermanent();
                break;
			case 16:
				store.ShowSkillStore();
				break;
		}
	}
	
	void PositionArrowAndButton(){
		// Arrow
        arrow.transform.position = new Vector3(currentStep.arrowTarget.position.x,
				                           currentStep.arrowTarget.position.y + 4f, transform.position.z);
        arrow.transform.localPosition = new Vector3(arrow.transform.localPosition.x + currentStep.arrowPosOffset.x,
                                                    arrow.transform.localPosition.y + currentStep.arrowPosOffset.y, arrow.transform.localPosition.z);
		arrow.transform.eulerAngles = ArrowDirection(currentStep.arrowDir);
		
		// Button
		if(currentStep.requireButtonPressToFinish){
	        button.transform.position = new Vector3(currentStep.arrowTarget.position.x,
					                        currentStep.arrowTarget.position.y + 4f, 0.01f);
            button.transform.localPosition = new Vector3(button.transform.localPosition.x + currentStep.arrowPosOffset.x,
                                                        button.transform.localPosition.y + currentStep.arrowPosOffset.y, button.transform.localPosition.z);
			// Fixed 75 by 75 hit area over the target.
			button.transform.localScale = new Vector3(75f, 75f, 1);
		}
		else{
			// Position this above the talk bar
            button.transform.position = textBoxLabel.transform.position;
            // Otherwise the button is sized to cover the text box background.
            button.transform.localScale = new Vector2(textBoxBG.GetComponent<UISprite>().width, textBoxBG.GetComponent<UISprite>().height);
		}
	}
	
	void Update(){
		if(autoUpdateArrowPos)
			PositionArrowAndButton();
		
		// Hack to refresh skill value when tutorial is invisible
		if (currentStep != null && currentStep.stepNumber == 4)
        {
			switch(currentStep.stepNumber){
				case 4:
					playerTarget.SendMessage("UpdateUIBars");
					break;
			}
		}
	}
	
	void TextBoxButtonClicked(){
		// When a target press is required, clicking the text box only hides the text. The step
		// finishes through TutorialButtonClicked.
		if(currentStep.requireButtonPressToFinish){
			textBox.SetActive(false);
		}
		else{
			TutorialButtonClicked();
		}
	}
	
	void TutorialButtonClicked(){
		autoUpdateArrowPos = false;
		
		// things to do after clicking the tutorial button, for specific steps
		switch(currentStep.stepNumber){
		    case 8:
                itemSlots.UseConsumable(0);
                break;
		}
		
        if (currentStep.currencyAddedOnClick.currency == ItemCost.CURRENCY_TYPE.GOLD)
        {
            Profile.AddGold(currentStep.currencyAddedOnClick.cost);
        } else if (currentStep.currencyAddedOnClick.currency == ItemCost.CURRENCY_TYPE.GEM)
        {
            Profile.AddGem(currentStep.currencyAddedOnClick.cost);
        }
		
		
		if(currentStep.materialQtAddedOnClick > 0){
			// Fill with a few useful blacksmith materials
			Profile.AddMaterial(currentStep.materialAddedOnClick, currentStep.materialQtAddedOnClick);
		}
		
		if(currentStep.requireButtonPressToFinish){
			// Forwards the click to the target's own UIButtonMessage, so the underlying button
			// still acts.
			UIButtonMessage targetButton = currentStep.arrowTarget.gameObject.GetComponent<UIButtonMessage>();
			if(targetButton != null)
				targetButton.Send();
		}
		
		//when the player is coming back from objectives screen, it begins from step 3, because all other steps have occurred
		if(currentStep.stepNumber == 3 && skillUseTutorialSkipped) {
			skillUseTutorialSkipped = false;
			completedSteps = 8;
		} else {
			completedSteps = currentStep.stepNumber;
		}
		// Progress is saved right after each finished step.
		PlayerPrefs.SetInt(Constants.TUTORIAL_KEY, completedSteps);
		
        if (currentStep.callNextStepOnFinish)
        {
			// begin next step
            ShowTutorial(currentStep.stepNumber + 1);
        }
		else {
			// finish current step
            tutorialPanel.SetActive(false);
            tutorialBG.SetActive(false);
			
			if(currentStep.inGameStep){
				globalsTarget.SendMessage("SimpleResume");	
			}

			// Cleared so Update stops refreshing the step 4 bars.
			currentStep = null;
		}
	}
	
	
	/// <summary>
	/// Maps the direction to a z rotation: up 0, left 90, down 180, right 270. Any other value
	/// leaves 0. The current x and y angles are kept.
	/// </summary>
	Vector3 ArrowDirection(ARROW_DIRECTION arrowDir){
        float zAngle = 0;
        switch (arrowDir)
        {
            case ARROW_DIRECTION.UP:
                zAngle = 0;
                break;
            case ARROW_DIRECTION.LEFT:
                zAngle = 90;
                break;
            case ARROW_DIRECTION.DOWN:
                zAngle = 180;
                break;
            case ARROW_DIRECTION.RIGHT:
                zAngle = 270;
                break;
            default:
                //arrow = up
                break;
        }
        
        return new Vector3(arrow.transform.localEulerAngles.x, arrow.transform.localEulerAngles.y, zAngle);
    }
}
