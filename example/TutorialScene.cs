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

		// Step: arrow target, finished by pressing the target (forwarded to it), chains the next,
		// resumes play. 4 opens the store, 9 plays the chosen level; 13 grants gold and gems when
		// shown, 14 gives forge stones.
		object[,] steps = {
			{ "warrior_opt", false, true, true },
			{ "HUD/btnAttack", false, false, true },
			{ "HUD/btnDefence", false, false, true },
			{ "HUD/StoreButton", true, true, false },
			{ "000Consumable01/card_item_potion/Button_buy", false, true, false },
			{ "000Consumable01/card_item_potion/Button_buy", true, true, false },
			{ "000Consumable01/card_item_potion/Button_buy", true, true, false },
			{ "ItemSlots/SlotsGrid/Slot1", true, false, false },
			{ "WorldSelect/ButtonPlay", true, true, false },
			{ "00Weapon01/card_item_armor/Button_buy", false, true, false },
			{ "00Weapon01/card_item_armor/Button_buy", true, true, false },
			{ "ItemForge", false, true, false },
			{ "HUD/GoldLabel", false, true, false },
			{ "01Armor01/card_item_armor/Button_buy", false, true, false },
			{ "02Accessory01/card_item_accessory/Button_buy", false, true, false },
			{ "ButtonsGrid/ButtonSkills", false, false, false }
		};
		tutorial.tutorialSteps = new TutorialStep[steps.GetLength(0)];
		for (int i = 0; i < tutorial.tutorialSteps.Length; i++)
		{
			TutorialStep step = new TutorialStep(EngineHost.Find((string)steps[i, 0]).transform, ARROW_DIRECTION.DOWN);
			step.stepNumber = i + 1;
			step.showTextBox = true;
			step.textBoxPos = TUTORIAL_TEXTBOX_POS.CENTER;
			step.requireButtonPressToFinish = (bool)steps[i, 1];
			step.callNextStepOnFinish = (bool)steps[i, 2];
			step.inGameStep = (bool)steps[i, 3];
			step.currencyAddedOnClick = new ItemCost(0, ItemCost.CURRENCY_TYPE.GOLD);
			if (step.stepNumber == 14)
			{
				step.materialAddedOnClick = ItemForgeCost.UPGRADE_MATERIAL.Red;
				step.materialQtAddedOnClick = 3;
			}
			tutorial.tutorialSteps[i] = step;
		}
	}
}
