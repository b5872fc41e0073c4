using UnityEngine;

/// <summary>
/// The tutorial: its panel, background, arrow and text box, and the sixteen steps the code numbers,
/// each pointing at the object it teaches.
/// </summary>
public static class TutorialScene
{
	public static void Build(Globals globals)
	{
		GameObject go = B.Go("Tutorial", DungeonScene.ui);
		TutorialController tutorial = go.AddComponent<TutorialController>();
		globals.tutorial = go;
		tutorial.tutorialPanel = B.Go("TutorialPanel", go);
		tutorial.tutorialBG = B.Sprite("TutorialBG", go).gameObject;
		tutorial.arrow = B.Sprite("Arrow", tutorial.tutorialPanel, "arrow").gameObject;
		tutorial.textBox = B.Button("TextBox", tutorial.tutorialPanel, go, "TextBoxButtonClicked");
		tutorial.textBox.AddComponent<UIAnchor>();
		tutorial.textBoxLabel = B.Label("Label", tutorial.textBox);
		tutorial.textBoxBG = B.Sprite("Background", tutorial.textBox);
		tutorial.textBoxNext = B.Sprite("Next", tutorial.textBox, "arrow_next");
		tutorial.button = B.Button("Button", tutorial.tutorialPanel, go, "TutorialButtonClicked");

		string[] targets = {
			"HUD/btnAttack", "HUD/btnAttack", "HUD/btnDefence", "HUD/Skill1", "HUD/StoreButton",
			"000Consumable01/card_item_potion/Button_buy", "ItemSlots/SlotsGrid/Slot1", "ItemSlots/SlotsGrid/Slot1",
			"WorldSelect/ButtonPlay", "00Weapon01/card_item_armor/Button_buy", "00Weapon01/card_item_armor/Button_buy", "Store/ButtonNext",
			"HUD/GoldLabel", "01Armor01/card_item_armor/Button_buy", "02Accessory01/card_item_accessory/Button_buy", "ButtonsGrid/ButtonSkills"
		};
		tutorial.tutorialSteps = new TutorialStep[targets.Length];
		for (int i = 0; i < targets.Length; i++)
		{
			int number = i + 1;
			TutorialStep step = new TutorialStep(EngineHost.Find(targets[i]).transform, ARROW_DIRECTION.DOWN);
			step.stepNumber = number;
			step.showTextBox = true;
			step.textBoxPos = TUTORIAL_TEXTBOX_POS.CENTER;
			step.inGameStep = number <= 4 || number == 8;
			step.requireButtonPressToFinish = number == 6 || number == 8 || number == 11;
			step.callNextStepOnFinish = number == 5 || number == 6 || number == 7 || number == 9 || number == 10 || number == 11 || number == 12 || number == 13 || number == 14 || number == 15;
			step.currencyAddedOnClick = new ItemCost(0, ItemCost.CURRENCY_TYPE.GOLD);
			if (number == 14)
			{
				step.materialAddedOnClick = ItemForgeCost.UPGRADE_MATERIAL.Red;
				step.materialQtAddedOnClick = 3;
			}
			tutorial.tutorialSteps[i] = step;
		}
	}
}
