/*
 * Keeps one Skill per slot and a State that gates casting: Ready allows a cast, the Cast coroutine
 * holds Casting, and BlockSkills sets Blocked. CanCast is the one test behind both UseSkill and
 * the button look, so CheckSkillButtons runs after each change of slot or state. The four
 * SkillNButton messages map to slots 0 to 3.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The player's four skill slots. A cast checks mana, then runs the skill's Magic as Magic.cs
/// describes: Init, wait GetPreDoWaitTime, DoMagic, wait GetPostDoWaitTime. Skills are blocked
/// while the player respawns; each slot's button is enabled only while its skill can be paid.
/// </summary>
public class SkillController : MonoBehaviour
{
	public enum State
	{
		Ready,
		Casting,
		Blocked
	}

	public State currentState = State.Ready;
	public Skill[] equippedSkills = new Skill[Constants.MAX_EQUIPPABLE_SKILLS];
	public UIButtonState[] skillButtons = new UIButtonState[Constants.MAX_EQUIPPABLE_SKILLS];
	public UISprite[] skillButtonIcons = new UISprite[Constants.MAX_EQUIPPABLE_SKILLS];

	PlayerController playerController;
	StatController statController;

	void Awake()
	{
		playerController = GetComponent<PlayerController>();
		statController = GetComponent<StatController>();
	}

	public void EquipSkill(int slot, Skill skill)
	{
		equippedSkills[slot] = skill;
		if (skillButtonIcons[slot] != null) {
			skillButtonIcons[slot].spriteName = skill.skillID;
		}
		CheckSkillButtons();
	}

	public void UnequipSkill(int slot)
	{
		equippedSkills[slot] = null;
		if (skillButtonIcons[slot] != null) {
			skillButtonIcons[slot].spriteName = string.Empty;
		}
		CheckSkillButtons();
	}

	bool CanCast(int slot)
	{
		Skill skill = equippedSkills[slot];
		// The price comes from magic.GetManaCost, not from the Skill's own manaCost table.
		return currentState == State.Ready && skill != null && skill.magic != null
			&& playerController.mana.CurrentValue >= skill.magic.GetManaCost();
	}

	void CheckSkillButtons()
	{
		for (int i = 0; i < skillButtons.Length; i++) {
			if (skillButtons[i] != null) {
				skillButtons[i].SetEnable(CanCast(i));
			}
		}
	}

	void BlockSkills(bool block)
	{
		if (block) {
			currentState = State.Blocked;
		} else if (currentState == State.Blocked) {
			currentState = State.Ready;
		}
		CheckSkillButtons();
	}

	void Skill1Button()
	{
		UseSkill(0);
	}

	void Skill2Button()
	{
		UseSkill(1);
	}

	void Skill3Button()
	{
		UseSkill(2);
	}

	void Skill4Button()
	{
		UseSkill(3);
	}

	public void UseSkill(int slot)
	{
		// A time scale of 0 means the game is paused, and no cast starts then.
		if (Time.timeScale == 0 || !CanCast(slot)) {
			return;
		}
		StartCoroutine(Cast(equippedSkills[slot]));
	}

	IEnumerator Cast(Skill skill)
	{
		Magic magic = skill.magic;
		// Casting is set before Init, so every CanCast check fails until the cast ends. A failed
		// Init returns to Ready with no animation, buffs or waits.
		currentState = State.Casting;
		if (!magic.Init(transform.position, transform.rotation, playerController, statController)) {
			currentState = State.Ready;
			yield break;
		}
		playerController.DoSkill(magic.magicAnimation);
		skill.ApplyCasterBuffs(statController);
		CheckSkillButtons();
		yield return new WaitForSeconds(magic.GetPreDoWaitTime());
		magic.DoMagic();
		yield return new WaitForSeconds(magic.GetPostDoWaitTime());
		// If BlockSkills ran during the cast, the state is Blocked and stays so here.
		if (currentState == State.Casting) {
			currentState = State.Ready;
		}
		playerController.ChangeState(STATE.IDLE);
		CheckSkillButtons();
	}
}
