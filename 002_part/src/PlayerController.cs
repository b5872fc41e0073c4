/*
 * Drives a Unity player character as a state machine over STATE: Update moves it between idle,
 * walk and run from the CharacterController's horizontal speed and from defence and attack button
 * input on the CameraRelativeControl, while ChangeState starts each state's animation and, for
 * attack, defend and dying, a coroutine. Damage, healing, mana spending and revival change the
 * StatController's life, mana and armor entries, and UI sliders and a red screen overlay are
 * refreshed from those values. Awake must run first: it caches stat entries, UI widgets and
 * components, sets up animation clips, re-equips the saved weapon and enters IDLE. Equipment swaps
 * toggle entries of Weapons or Armors, indexed through Profile, and save the choice only in
 * dungeon mode.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerController : MonoBehaviour  {
	
	// We will contain all the game logic in this script
	
	public STATE state = STATE.IDLE;
	
	// Animation Options
	public float walkAnimationSpeedModifier 		= 2.5f;
	/// <summary>
	/// Multiplies the clip's existing speed once in Awake, so 0.5 halves it; later inspector
	/// changes have no effect.
	/// </summary>
	public float runAnimationSpeedModifier 			= 0.5f;
	
	public float jumpAnimationSpeedModifier 		= 2.0f;
	public float jumpLandAnimationSpeedModifier 	= 3.0f;
	public float hangTimeUntilFallingAnimation 		= 0.05f;
	
	// Internally used state
	private bool jumping = false;
	
	private CharacterController characterController;
	/// <summary>
	/// The CharacterController's velocity with y zeroed; it is only resampled on frames where no
	/// bar refresh or button press took priority.
	/// </summary>
	public Vector3 horizontalVelocity;
	
	// Stats
		// Stat Controller
	 public StatController statController;
		// Stat Entries
	 public StatController.StatEntry life;
	 public StatController.StatEntry mana;
	 public StatController.StatEntry armor;
	 public StatController.StatEntry skillPower;
	
	
	// GUI Bars
	public float lastBarsCheck 			= 0;
	/// <summary>
	/// Seconds between UpdateUIBars calls from Update; at 0.5 the bars and overlay refresh at most
	/// twice a second.
	/// </summary>
	public float barsCheckInterval 		= 0.5f;
	
	public float lastManaBarCheck		= 0;
	public float manaBarCheckInterval	= 0.5f;
	public int lifeBarWidth				= 159;
	
	public Texture2D[] magicTexture;
	
	public PLAYER_TYPE playerType = PLAYER_TYPE.WARRIOR;
	
	// Respawn
	public ItemCost respawnCost;
	
	private float respawnTime;
	
	/// <summary>
	/// Extra seconds after the magic clip's length before RESPAWN returns to IDLE.
	/// </summary>
	public float respawnDelay = 0f;
	
	// Audio Clips
	public AudioClip[] audioAttack;
	public AudioClip audioDefended;
	public AudioClip audioHit;
	public AudioClip audioDeath;
	
	// Attack
	public float walkToRunSpeed = 10.0f;
	
	/// <summary>
	/// Assigned, not multiplied, as the playback speed of attack clips 1 to 4 in Awake.
	/// </summary>
	public float attackSpeed = 2.0f;
	public float attackHitTime = 2.0f;
	private float attackTime = 1.0f;
	
	private float halfAttackTime;
	
	public Vector3 attackPosition = new Vector3(0.0f, 0.0f, 0.8f);
	public float attackRadius = 1.3f;
	
	public int attackHitPoints = 1;
	
	public float attackStart = 0.0f;
	
	public AudioSource attackSound;
	
	/// <summary>
	/// ApplyDamage always removes at least this much life per accepted hit, even when armor exceeds
	/// the incoming damage.
	/// </summary>
	public float minimumReceivedDamage = 0.2f;
	
	[System.NonSerialized]
	public static string FIREBALL = "Particles/Fireball";
		
	[System.NonSerialized]
	public static string MAGIC_EXPLOSION = "Effects/MagicExplosion";
	
	[System.NonSerialized]
	public static string MAGIC_TORNADO = "Effects/MagicTornado";
	
	[System.NonSerialized]
	public static string MAGIC_04 = "Effects/Magic04";
	
	[System.NonSerialized]
	public static string MAGIC_05 = "Effects/Magic05";
	
	public CameraRelativeControl controller;
	
	private bool busy = false;
	public TrailRenderer trail;
	
	private Transform myTransform;
	public Animation myAnimation;
	
	private UISlider lifeBar;
	private UISlider manaBar;
	private UISprite damageScreenEffect;
	
	private GameObject fireball;
	private Fireball1 fireballScript;
	
	private GameObject magicExplosion;
	private Magic01 magicExplosionScript;
	
	private GameObject magicTornado;
	private Magic01 magicTornadoScript;

	private GameObject magic04;
	private Magic04 magic04Script; 
	
	private GameObject magic05;
	private Magic05 magic05Script;
	
	//Used to check which spell it's used.
	public int special = 1;
	
	public GameObject shield;
	public GameObject shieldSparksLaunch;
	public GameObject[] specialButtons;
	/// <summary>
	/// Mana needed per special button, matched by index to specialButtons; CheckSpecialButtons
	/// loops over this array's length.
	/// </summary>
	public int[] specialsManaRequired;
	public GameObject hitEffect;

	/// <summary>
	/// Overwritten in Awake with 3 for FEMALE_WARRIOR and 2 otherwise, so the inspector value does
	/// not survive.
	/// </summary>
	public float specialAnimDelayDivisor;
	
	// Hit Effect
	public ParticleSystem getHitEffect;
	
	// Equipable prefabs
	public GameObject Body;
	public GameObject[] Weapons;
	public GameObject[] Armors;
	public GameObject[] Shields;
	
	/// <summary>
	/// Switched on for as long as Defend runs and off again when the defence button is released.
	/// </summary>
	public Collider[] shieldCollider;
	
	public ItemInfo weaponInfo = new ItemInfo();
	/// <summary>
	/// Set by ChangeWeapon; Attack clears its hit list at each swing when it is not null.
	/// </summary>
	public Weapon activeWeapon;
	
	private GameObject survival;

	/// <summary>
	/// Hides the object at the old Profile.currentWeapon before updating the index, so re-equipping
	/// the same index hides and then shows the same object; both indices must be valid in Weapons.
	/// </summary>
	public virtual void ChangeWeapon(ItemInfo _weaponInfo) {
		
		weaponInfo = _weaponInfo;
		
		Weapons[Profile.currentWeapon].SetActiveRecursively(false);
		Profile.currentWeapon = weaponInfo.itemIndex;
		
		if (Globals.gameMode == GAME_MODE.DUNGEON) {
			PlayerPrefs.SetInt(Profile.PLAYERPREF_WEAPON, weaponInfo.itemIndex);
			PlayerPrefs.Save();
		}
		Weapons[weaponInfo.itemIndex].SetActiveRecursively(true);
		
		// Cached so Attack can reach the equipped weapon without a lookup per swing.
		activeWeapon = (Weapon)Weapons[weaponInfo.itemIndex].GetComponent(typeof(Weapon));
}

/// <summary>
/// Same pattern as ChangeWeapon: hide the old armor, store and, in dungeon mode, save the index,
/// show the new one.
/// </summary>
public virtual void ChangeArmor (int index) {
		Armors[Profile.currentArmor].SetActiveRecursively(false);
		Profile.currentArmor = index;
		
		if (Globals.gameMode == GAME_MODE.DUNGEON) {
			PlayerPrefs.SetInt(Profile.PLAYERPREF_ARMOR, index);
			PlayerPrefs.Save();
		}
		Armors[index].SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Forwards the level to whichever component on the current weapon handles ActivateStatMods;
	/// DontRequireReceiver avoids an error when none does.
	/// </summary>
	public virtual void ActivateWeaponStatMods (int level) {
		Weapons[Profile.currentWeapon].SendMessage("ActivateStatMods", level, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void DeactivateWeaponStatMods (int level) {
		Weapons[Profile.currentWeapon].SendMessage("DeactivateStatMods", level, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void ActivateArmorStatMods (int level) {
		Armors[Profile.currentArmor].SendMessage("ActivateStatMods", level, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void DeactivateArmorStatMods (int level) {
		Armors[Profile.currentArmor].SendMessage("DeactivateStatMods", level, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Restarts the clip and blends to it, stops movement, then waits waitTime seconds with nothing
	/// after the wait, so the delay only matters to a caller that yields on this coroutine.
	/// </summary>
	public virtual IEnumerator PlayMagicAnim(string anim, float waitTime) {
		myAnimation.Rewind(anim);
		myAnimation.CrossFade(anim);
		
		controller.isMoving = false;
		
		yield return new WaitForSeconds(waitTime);
		
	}
	
	/// <summary>
	/// The scene must contain objects named PlayerLifeBar, PlayerManaBar and DamageScreenEffect
	/// with those components, or the lookups below fail.
	/// </summary>
	public virtual void Awake() {
		
		
		
		statController = (StatController)GetComponent(typeof(StatController));
			// Load Entries
		mana = statController.GetStatEntry(StatType.MANA);
		life = statController.GetStatEntry(StatType.LIFE);
		armor = statController.GetStatEntry(StatType.ARMOR);
	
		specialAnimDelayDivisor = 2;
		if (playerType == PLAYER_TYPE.FEMALE_WARRIOR)
			specialAnimDelayDivisor = 3;
		
		myTransform = transform;
		
		lifeBar = (UISlider)GameObject.Find("PlayerLifeBar").GetComponent(typeof(UISlider));
		manaBar = (UISlider)GameObject.Find("PlayerManaBar").GetComponent(typeof(UISlider));
		damageScreenEffect = (UISprite)GameObject.Find("DamageScreenEffect").GetComponent(typeof(UISprite));
		
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
		controller 			= (CameraRelativeControl)GetComponent(typeof(CameraRelativeControl));
		
		// Loop is the default for every clip; one-shot clips are then set to Once so that they
		// stop and Attack's isPlaying loop can end.
		myAnimation.wrapMode = WrapMode.Loop;
		
		myAnimation[Globals.ANIM_RUN].speed *= runAnimationSpeedModifier;
		
		myAnimation[Globals.ANIM_WALK].speed *= walkAnimationSpeedModifier;
		
		
		myAnimation[Globals.ANIM_ATTACK1].speed = attackSpeed;
		myAnimation[Globals.ANIM_ATTACK1].wrapMode = WrapMode.Once;
		
		myAnimation[Globals.ANIM_ATTACK5].wrapMode = WrapMode.Once;
		myAnimation[Globals.ANIM_ATTACK6].wrapMode = WrapMode.Once;
		
		
		
		myAnimation[Globals.ANIM_ATTACK2].speed = attackSpeed;
		myAnimation[Globals.ANIM_ATTACK2].wrapMode = WrapMode.Once;
		
		myAnimation[Globals.ANIM_ATTACK3].speed = attackSpeed;
		myAnimation[Globals.ANIM_ATTACK3].wrapMode = WrapMode.Once;
		
		myAnimation[Globals.ANIM_ATTACK4].speed = attackSpeed;
		myAnimation[Globals.ANIM_ATTACK4].wrapMode = WrapMode.Once;
		
		myAnimation[Globals.ANIM_DEFENCE1].wrapMode = WrapMode.Once;
		
		// Duration of the first attack clip after its speed was set above.
		attackTime = myAnimation[Globals.ANIM_ATTACK1].length;
		
		halfAttackTime = attackTime;
		
		myAnimation[Globals.ANIM_MAGIC].wrapMode = WrapMode.Once;
		myAnimation[Globals.ANIM_DEATH1].wrapMode = WrapMode.Once;

		// This object's AudioSource; Attack plays it at every swing.
		attackSound = audio;
		
		// The saved weapon is reequipped: this ChangeWeapon call hides the weapon shown so far,
		// shows the saved one, sets Profile.currentWeapon to it and sets activeWeapon.
		ItemInfo item = new ItemInfo();
		// Falls back to index 0 when nothing has been saved under this key.
		item.itemIndex = PlayerPrefs.GetInt("Current Weapon", 0);
		ChangeWeapon(item);
		
		survival = GameObject.Find("Survival");
		
		// Entering IDLE blends to the idle clip and calls SimpleMove with zero, so only gravity
		// acts.
		ChangeState(STATE.IDLE);
	}
	
	public virtual void ChangeSpecial1()
	{
		special = 1;
	}
	public virtual void ChangeSpecial2()
	{
		special = 2;
	}
	public virtual void ChangeSpecial3()
	{
		special = 3;
	}
	public virtual void ChangeSpecial4()
	{
		special = 5;
	}
	/// <summary>
	/// Cycles 1 through 5 and wraps, so 4 becomes 5 and 5 becomes 1.
	/// </summary>
	public virtual void ChangeSpecial()
	{
		special ++;
		if (special > 5)
		special = 1;
	}
	
	/// <summary>
	/// Sends Unlock to the button at index i, then re-evaluates which buttons the current mana
	/// allows.
	/// </summary>
	public virtual void UnlockSpecial(int i)
	{
		specialButtons[i].SendMessage("Unlock");
		CheckSpecialButtons();
	}
	
	/// <summary>
	/// The slider shows the fraction of life, so 30 out of 120 gives 0.25.
	/// </summary>
	public virtual void AddHealth(float x) {
		statController.AddStatValue(life, x);
		lifeBar.sliderValue = life.CurrentValue / life.CurrentMaxValue;
	}
	
	
	/// <summary>
	/// Sets each button's world z to 0 while keeping x and y.
	/// </summary>
	public virtual void ResetSpecialButtonsLayer()
	{
		for (int i = 0; i < specialButtons.Length; i++ ) 
		{
			int newSort = 0;
			specialButtons[i].transform.position = new Vector3(specialButtons[i].transform.position.x,
				specialButtons[i].transform.position.y, 
				newSort);
		}
	}
	
	/// <summary>
	/// With 25 mana and requirements of 10 and 30, button 0 is enabled and button 1 disabled.
	/// </summary>
	public virtual void CheckSpecialButtons()
	{
		for (int i = 0; i < specialsManaRequired.Length; i++ )
		{
			if (mana.CurrentValue >= specialsManaRequired[i])
				specialButtons[i].SendMessage("Enable", true);
			else specialButtons[i].SendMessage("Enable", false);
		}
	}
	
	/// <summary>
	/// Only one branch of this chain runs per frame: a frame that refreshes the bars ignores both
	/// buttons and keeps the previous horizontalVelocity.
	/// </summary>
	public virtual void Update() 
	{
		if (state == STATE.DYING || Globals.weaponsMenuActive)
			return;
		
		if (Time.time - lastBarsCheck > barsCheckInterval) {
			UpdateUIBars();
		} else if (controller.btnDefence.isClicked) {
			// Skips re-entering DEFEND while defending or recoiling, which would start another
			// Defend coroutine.
			if (state != STATE.DEFEND && state != STATE.ATTACK_DEFENDED)
			{
				ChangeState(STATE.DEFEND);
			}
		} else if (controller.btnAttack.isClicked) {
			// ATTACK is not re-entered, so a press during a swing is instead queued by the Attack
			// coroutine.
			if (state != STATE.DYING && state != STATE.DEAD && state != STATE.SPAWN 
				&& state != STATE.ATTACK && state != STATE.SKILL && state != STATE.RESPAWN)
				ChangeState(STATE.ATTACK);
		} else {
			// Update it to the current value
			horizontalVelocity = characterController.velocity;
			// Zeroing y keeps falling from counting toward walk or run speed.
			horizontalVelocity.y = 0;
		}
		
		
		// Only the locomotion states and RESPAWN are advanced here; the other states change only
		// through calls from elsewhere.
		switch(state) {
			case STATE.IDLE:
				
				// We may decide to branch to another state from here
				if (horizontalVelocity.magnitude > 0)
					ChangeState(STATE.WALK);
					 
				break;
			case STATE.WALK:
				
				// One way or another, reaching idle state is only
				// possible coming from walking
				if (horizontalVelocity.magnitude <= 0)
					ChangeState(STATE.IDLE);
				
				// Branch to run state if speed is high enough
				if (horizontalVelocity.magnitude > walkToRunSpeed)
					ChangeState(STATE.RUN);
				
				break;
			case STATE.RUN:
				
				// If we stop, or walk too slow, execute a transition to walk state
				if (horizontalVelocity.magnitude < walkToRunSpeed)
					ChangeState(STATE.WALK);
				break;
			case STATE.ATTACK:
				break;
			case STATE.HIT:
				break;
			case STATE.DYING:
				break;
			case STATE.DEAD:
				break;
			case STATE.RESPAWN:
				// Revived at 10 s with a 1.5 s magic clip and a 0.5 s delay, skills are unblocked
				// and IDLE returns once the time passes 12 s.
				if (Time.time > respawnTime + myAnimation[Globals.ANIM_MAGIC].length + respawnDelay) {
					gameObject.SendMessage("BlockSkills", false);
					ChangeState(STATE.IDLE);
				}
				break;
		}
	}
	
	/// <summary>
	/// The overlay stays clear above half life and rises linearly to fully opaque at zero: at 30%
	/// life alpha is 1 - 0.6 = 0.4.
	/// </summary>
	public virtual void UpdateUIBars () {
		hpPercentage = life.CurrentValue	/ life.CurrentMaxValue;
		lifeBar.sliderValue = hpPercentage;
		
		if (hpPercentage <= 0.5f) {
			damageScreenEffect.alpha = 1 - hpPercentage * 2;
		} else {
			damageScreenEffect.alpha = 0;
		}
		// Uses the default required-receiver option, so some component on this object must handle
		// CheckSkillButtons.
		gameObject.SendMessage("CheckSkillButtons");
		
		manaBar.sliderValue = mana.CurrentValue	/ mana.CurrentMaxValue;
		
		lastBarsCheck = Time.time;
	}

	/// <summary>
	/// Recoils from a blocked hit: ATTACK_DEFENDED plays the hit clip, then the character is pushed
	/// backward at speed 2 each frame for half that clip's length, with the direction taken once at
	/// the start; the closing DEFEND transition starts a new Defend coroutine.
	/// </summary>
	public virtual IEnumerator Defended() {
		ChangeState(STATE.ATTACK_DEFENDED);
		shieldSparksLaunch.particleEmitter.Emit();
		
		audio.PlayOneShot(audioDefended);
		
		float startTime = Time.time;
		Vector3 back = transform.TransformDirection (-Vector3.forward);
		while (Time.time - startTime < myAnimation[Globals.ANIM_HIT1].length/2) {
			characterController.SimpleMove(back * 2);
			yield return null;
		}
		
		ChangeState(STATE.DEFEND);
	}
	
	/// <summary>
	/// Hits are ignored while already HIT, DYING or RESPAWN, so a revived player cannot be hurt
	/// until RESPAWN ends.
	/// </summary>
	public virtual void ApplyDamage(DamageInfo damageInfo) {
		if (state == STATE.HIT || state == STATE.DYING || state == STATE.RESPAWN)
			return;
		
		audio.PlayOneShot(audioHit);
		
		STATE returnState = STATE.WALK;
		if (state == STATE.DEFEND || state == STATE.ATTACK_DEFENDED)
			returnState = STATE.DEFEND;
		
		
		// Armor is subtracted from damage and the loss is capped at 1000: armor 3 against damage
		// 10 gives -7, while armor 12 against damage 10 clamps to 0 and the next line raises it to
		// -0.2.
		float dmgReceived = Mathf.Clamp(armor.CurrentValue - damageInfo.damage, -1000, 0);
		if (dmgReceived > -minimumReceivedDamage) dmgReceived = -minimumReceivedDamage;
		
		statController.AddStatValue(life, dmgReceived);
		
		lifeBar.sliderValue = life.CurrentValue / life.CurrentMaxValue;
		
		getHitEffect.Clear();
		getHitEffect.Play();
		
		// Requires a HitFlash handler on the current armor object, or Unity logs an error.
		Armors[Profile.currentArmor].SendMessage("HitFlash", SendMessageOptions.RequireReceiver);
		
		if (life.CurrentValue <= 0) {
			ChangeState(STATE.DYING);
		}
	}
	
	/// <summary>
	/// Waits out the death clip, then reports the death to Globals in dungeon mode or to the
	/// Survival object found in Awake; the state stays DYING.
	/// </summary>
	public virtual IEnumerator Die() {
		audio.PlayOneShot(audioDeath);
		
		yield return new WaitForSeconds(myAnimation[Globals.ANIM_DEATH1].length);
		
		if (Globals.gameMode == GAME_MODE.DUNGEON)
			Globals.PlayerDied();
		else survival.SendMessage("PlayerKilled");
	}
	
	/// <summary>
	/// Returns false unless the player is DEAD or DYING and Profile.Charge accepts the cost; on
	/// success RESPAWN, one of the two states the dying lock lets through, starts the timer read by
	/// Update.
	/// </summary>
	public virtual bool Revive(ItemCost cost) {
		if (state != STATE.DEAD && state != STATE.DYING)
			return false;
		
		if (Profile.Charge(cost)) {
			ChangeState(STATE.RESPAWN);
			respawnTime = Time.time;
			
			gameObject.SendMessage("BlockSkills", true);
			
			// Adds the full maximum to the current value rather than assigning it.
			statController.AddStatValue(life, statController.GetStatMaxValue(StatType.LIFE));
			
			if (Globals.gameMode == GAME_MODE.DUNGEON)
					Globals.ShowOverlayText(Localization.instance.Get("STR_REVIVED"));

			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// While DYING or DEAD every request except SPAWN or RESPAWN is ignored; state is stored before
	/// the switch so coroutines started below see the new state.
	/// </summary>
	public virtual void ChangeState(STATE newState) {
		
		if ((state == STATE.DYING || state == STATE.DEAD) 
			&& (newState != STATE.SPAWN && newState != STATE.RESPAWN))
				return;

		
		state = newState;

		switch(state) {
			case STATE.SPAWN:
			case STATE.IDLE:
				// SPAWN is never kept; it runs the IDLE entry and is stored as IDLE.
				if (newState == STATE.SPAWN)
					state = STATE.IDLE;
				myAnimation.CrossFade(Globals.ANIM_IDLE);
				characterController.SimpleMove(Vector3.zero);
				
				break;
			case STATE.WALK:
				myAnimation.Rewind(Globals.ANIM_WALK);
				myAnimation.CrossFade(Globals.ANIM_WALK);
				break;
			case STATE.RUN:
				myAnimation.Rewind(Globals.ANIM_RUN);
				myAnimation.CrossFade(Globals.ANIM_RUN);
				break;
			case STATE.ATTACK:
				StartCoroutine(Attack());
				break;
			case STATE.HIT:
				myAnimation.Rewind(Globals.ANIM_HIT1);
				myAnimation.CrossFade(Globals.ANIM_HIT1);
				controller.isMoving = false;
				break;
			case STATE.DYING:
				// The dying body stops taking part in collisions until RESPAWN turns detection
				// back on.
				characterController.detectCollisions = false;
				myAnimation.Rewind(Globals.ANIM_DEATH1);
				myAnimation.CrossFade(Globals.ANIM_DEATH1);
				StartCoroutine(Die());
				break;
			case STATE.RESPAWN:
				characterController.detectCollisions = true;
				myAnimation.Rewind(Globals.ANIM_MAGIC);
				myAnimation.CrossFade(Globals.ANIM_MAGIC);
				break;
			case STATE.DEFEND:
				myAnimation.Rewind(Globals.ANIM_DEFENCE1);
				
				myAnimation.CrossFade(Globals.ANIM_DEFENCE1);
				controller.isMoving = false;
				
				StartCoroutine(Defend());
			
				break;
			case STATE.SKILL:
				break;
			case STATE.DEAD:
				break;
			case STATE.ATTACK_DEFENDED:
				myAnimation.Rewind(Globals.ANIM_HIT1);
				myAnimation.CrossFade(Globals.ANIM_HIT1);
				controller.isMoving = false;
				break;
			
		}
	}
	
	/// <summary>
	/// Enables every shield collider, waits frame by frame while the defence button is held, then
	/// disables them all and returns to IDLE.
	/// </summary>
	public virtual IEnumerator Defend() {
		bool active = true;
		for (int i = 0; i < shieldCollider.Length; i++) 
			if (shieldCollider[i].active != active)
				shieldCollider[i].active = true;
			
		while (controller.btnDefence.isClicked)
			yield return null;
		
		for (int i = 0; i < shieldCollider.Length; i++) 
			if (shieldCollider[i].active == active)
				shieldCollider[i].active = false;
		ChangeState(STATE.IDLE);
	}
	
	/// <summary>
	/// The SKILL entry in ChangeState plays nothing, so the skill's clip is started here; Update
	/// never leaves SKILL, so callers end it with YieldFromSkillToWalk or another state change.
	/// </summary>
	public virtual void DoSkill(string animation) {
		ChangeState(STATE.SKILL);
		
		myAnimation.Rewind(animation);
		myAnimation.CrossFade(animation);
	}
	
	public virtual IEnumerator YieldFromSkillToWalk(float timeToWait) {
		yield return new WaitForSeconds(timeToWait);
		ChangeState(STATE.WALK);
	}
	
	/// <summary>
	/// Passes the amount negated to AddStatValue and updates only the mana slider; button states
	/// wait for the next CheckSpecialButtons call.
	/// </summary>
	public virtual void SubtractMana(int amount) {
		statController.AddStatValue(mana, -amount);
		manaBar.sliderValue = mana.CurrentValue / mana.CurrentMaxValue;
	}
	
	/// <summary>
	/// Runs a combo starting with one queued swing: each swing cycles attackType 1, 2, 3, 1, plays
	/// its clip and is polled every 0.01 s until the clip ends, during which one extra press may be
	/// queued. Leaving ATTACK ends the combo early.
	/// </summary>
	public virtual IEnumerator Attack() {
		queuedAttacks = 1;
		attackType = 0;
		controller.isAttacking = true;
		controller.isMoving = false;
		
		trailState = 0;
		wasInterrupted = false;
		
		lastInputTime = Time.time;

		while (queuedAttacks > 0) {
			if (state == STATE.ATTACK) {
	
				attackType++;
				// attackType indexes the three-entry trail arrays and the movement arrays as
				// attackType - 1.
				if (attackType > 3)
					attackType = 1;
	
				string anim = null;
				bool playRandomAttackAudio = true;
				switch (attackType) {
					case 1: anim = Globals.ANIM_ATTACK1;
							// The first swing plays only attackSound; later swings add a random
							// clip from audioAttack.
							playRandomAttackAudio = false;
							break;
					case 2: anim = Globals.ANIM_ATTACK2;
							break;
					case 3: anim = Globals.ANIM_ATTACK3;
							break;
					case 4: anim = Globals.ANIM_ATTACK4;
							break;
				}
	
				myAnimation.Rewind(anim);
				myAnimation.Play(anim);
				attackSound.Play();
				
				if (playRandomAttackAudio) 
					audio.PlayOneShot(audioAttack[Random.Range(0, audioAttack.Length)]);
				
				if (activeWeapon != null)
					activeWeapon.ClearEnemiesHit();
				
				currentAttackStart = Time.time;
				trailState = 0;
				
				while (myAnimation.isPlaying) {
					yield return new WaitForSeconds(0.01f);
					if (state == STATE.ATTACK) {
						if (trailState == 0) {
							// The trail is enabled from trailStart into the swing until trailStart
							// + trailDuration, e.g. 0.1 s to 0.2 s for the first swing.
							if (Time.time - currentAttackStart > trailStart[attackType-1]) {
								trailState = 1;
								trail.enabled = true;
							}
						} else if (trailState == 1) {
							if (Time.time - currentAttackStart > (trailStart[attackType-1] + trailDuration[attackType-1])) {
								trailState = 2;
								trail.enabled = false;
							}
						}
						
						// Input is sampled once per inputCheckTime, and at most two swings are
						// queued, so holding the button chains swings rather than stacking them.
						if (Time.time - lastInputTime > inputCheckTime) {
							lastInputTime = Time.time;
							if (controller.btnAttack.isClicked  && queuedAttacks < 2)
								queuedAttacks++;
						}
						
						// Swing 1 starts pushing forward after 0.2 s, using a SimpleMove speed of
						// attackMovement scaled by Time.deltaTime.
						if (Time.time - currentAttackStart > attackMovementStartTime[attackType-1]) {
							characterController.SimpleMove(transform.TransformDirection(Vector3.forward) * attackMovement[attackType-1] * Time.deltaTime);
						}
		
					} else {
						wasInterrupted = true;
						break;
					}
				}
				
				// The trail is forced off whether the clip finished or the loop broke out.
				trailState = 2;
				trail.enabled = false;
				
				queuedAttacks--;
				
			} else {
				wasInterrupted = true;
				break;
			}
		}
		
		controller.isAttacking = false;
		
		// Only an uninterrupted combo returns to WALK; otherwise the state set by the interrupting
		// call stands.
		if (!wasInterrupted) ChangeState(STATE.WALK);
	}
	
	/// <summary>
	/// Turns the spark emitter on for half a second.
	/// </summary>
	public virtual IEnumerator FireballLaunch(){
		shieldSparksLaunch.particleEmitter.emit = true;
		yield return new WaitForSeconds(0.5f);
		shieldSparksLaunch.particleEmitter.emit = false;
	}
	
	public float[] attackMovement = { 50f, 50f, 10f, 30f };
	public float[] attackMovementStartTime = { 0.2f, 0.2f, 0.0f, 0.2f };

	//
	// variables
	//
		
	public float r = 0.0f;
	public float g = 0.0f;
	public float b = 0.0f;
	
	/// <summary>
	/// Life fraction from the last UpdateUIBars call.
	/// </summary>
	private float hpPercentage = 0.0f;
	
	public int attackType = 0;
	public int queuedAttacks = 0;
	
	public float[] trailStart = { 0.1f, 0.0f, 0.15f };
	public float[] trailDuration = { 0.1f, 0.1f, 0.1f };
	
	/// <summary>
	/// Seconds between attack-button samples during a swing.
	/// </summary>
	public float inputCheckTime = 0.15f;
	public float lastInputTime = 0;
	
	public float currentAttackStart;
	
	public int trailState = 0;
	public bool wasInterrupted = false;
	
	public void Main () {}
}
