using UnityEngine;


/// <summary>
/// Serializable so steps can be edited as array elements in the inspector.
/// </summary>
[System.Serializable]
public class TutorialStep: System.Object {
	//indicates the topic related to this tutorial
	public TOPICS topic;
	
	//points which tutorial step it is
	public int stepNumber;
	
	
	public Transform arrowTarget;//the object which is seen as arrowTarget (could be the sword, the skill, etc)
	public Vector2 arrowPosOffset; //arrow position offset, if user want to move the objective
	
	// Update the arrow position based on the current position of the target. Only useful if the target image or button can move!
	public bool possibleMovingTarget;
	public ARROW_DIRECTION arrowDir;
	public bool showTextBox;
	public TUTORIAL_TEXTBOX_POS textBoxPos;
	
	//true if the step happens when game is running (begin/pause/resume of the game)
	public bool inGameStep;
	
	//points if tutorial step requires a buttonpress to finish, false usually means simple writing displayed and maybe there is a button to click implicit in it
	public bool requireButtonPressToFinish;
	
	//points if tutorial should call next step on finish, false because usually the finish is read from globals
	public bool callNextStepOnFinish;//true means the next step will be called right after closing this one
	
	//points if this tutorial step grants gold when player finishes it
	public ItemCost currencyAddedOnClick;

	// Materials to add to core upgrades in the forge
	public int materialQtAddedOnClick;
	public ItemForgeCost.UPGRADE_MATERIAL materialAddedOnClick;


	
	public TutorialStep(Transform arrowTgt, ARROW_DIRECTION arrowD) 
	{
		arrowTarget = arrowTgt;
		arrowDir = arrowD;
	}
	
	/// <summary>
	/// Shallow copy: reference fields such as arrowTarget still point to the same objects.
	/// </summary>
	public object Clone(){
		return this.MemberwiseClone();
	}
}
