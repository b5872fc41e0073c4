/*
 * Drives one enemy as a per-frame state machine. Init reads EnemyConfig, sets up animation layers,
 * life and armor, and enters SPAWN2. Each frame, Update measures the distance to the player and,
 * depending on the behaviour type and the current state, walks, attacks, waits out an attack or
 * flees. ChangeState is where every state change goes through its guards, and it starts the
 * coroutines (WaitSpawnTime, Attack, Die, WaitAttackDefended) that later call ChangeState again.
 * Hit subtracts armor and either plays a hit reaction or moves to DYING, after which Die reports
 * the kill, sinks the body and ends in DEAD. The flags attackStarted, afterAttackDelayed,
 * isAttacking and wasHit are how those coroutines and ChangeState's guards coordinate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Boo.Lang.Runtime;
using UnityEngine;
[System.Serializable]
public class enemy01 : MonoBehaviour
{
    /// <summary>
    /// Start replaces this with every EnemyWeaponCollision found in the children, and Attack opens
    /// a hit window on each of them for every swing.
    /// </summary>
    public Component[] weapons = default(Component[]);
    public GameObject[] heads = default(GameObject[]);
    public Material[] skeletonMaterials = default(Material[]);
    public GameObject body = default(GameObject);
    public GameObject bowStringEnd = default(GameObject);
    public int lastHead = 0;
    public int lastWeapon = 0;
    private GameObject thePlayer = default(GameObject);
    public EnemyBehaviour behaviour = default(EnemyBehaviour);
    /// <summary>
    /// Init overwrites this with conf.attackType.
    /// </summary>
    public ENEMY_ATTACK_TYPE attackType = 0;
    public ENEMY_TYPE enemyType = 0;
    public GameObject mapIndicator = default(GameObject);
    public AudioClip audioWeapon = default(AudioClip);
    public AudioClip audioWeaponHit = default(AudioClip);
    public AudioClip audioDeath = default(AudioClip);
    public AudioClip audioTaunt = default(AudioClip);
    public AudioSource audioSource = default(AudioSource);
    /// <summary>
    /// AttackSound reads this with a one-based attack number and Attack reads it with the
    /// zero-based attack index. An entry of zero or less means no wait before the weapon sound.
    /// </summary>
    public float[] attacksSoundDelay = default(float[]);
    public Renderer mainRenderer = default(Renderer);
    public Material mainMat = default(Material);
    public Material mainHitMat = default(Material);
    /// <summary>
    /// Paired by index with extraMats and extraHitMats, so HitFlash needs both of those arrays to
    /// be at least as long as this one.
    /// </summary>
    public Renderer[] extraRenderers = default(Renderer[]);
    public Material[] extraMats = default(Material[]);
    public Material[] extraHitMats = default(Material[]);
    public EnemySpawnPoint enemySpawnPoint = default(EnemySpawnPoint);
    public LaunchPoint launchPoint = default(LaunchPoint);
    public Transform projectileLaunchPoint = default(Transform);
    /// <summary>
    /// Init replaces this with conf.health, scaled by 1.1 for a boss and 0.6 otherwise, and sets
    /// life equal to the result.
    /// </summary>
    public float maxLife = 40f;
    public float life = default(float);
    public STATE state = STATE.IDLE;
    /// <summary>
    /// Set to the old state on every accepted change; the OFENSIVE idle branch uses it to tell a
    /// pause after an attack from an ordinary idle.
    /// </summary>
    public STATE previousState = STATE.IDLE;
    /// <summary>
    /// Start raises this to 40 in the survival and both tournament modes.
    /// </summary>
    public float visionRadius = 5f;
    public float rotateSpeed = 120f;
    public float extraRunTime = 2f;
    public float damage = 1f;
    /// <summary>
    /// Init sets this to conf.armor + 0.5, and Hit subtracts it from every incoming hit before
    /// clamping.
    /// </summary>
    public float armor = default(float);
    /// <summary>
    /// When the whole-degree absolute angle to the target lies in [attackTargetAngleMin,
    /// attackTargetAngleMax], RotateTowardsPosition does not turn and returns 0; with the defaults
    /// that is a target at 177 or 178 degrees, almost directly behind.
    /// </summary>
    public int attackTargetAngleMin = 177;
    public int attackTargetAngleMax = 178;
    /// <summary>
    /// Time.time at the start of the current swing; ATTACK_IDLE ends once attackStart + attackTime
    /// has passed.
    /// </summary>
    public float attackStart = default(float);
    /// <summary>
    /// Walk enters ATTACK inside attackDistance, but Update leaves ATTACK only beyond
    /// attackDistance + attackDistanceGap (2 and 7 with the defaults), so small moves by the player
    /// do not flip the state back and forth.
    /// </summary>
    public float attackDistanceGap = 5f;
    public float attackDistance = 2f;
    public float attackTurnTime = 0.7f;
    /// <summary>
    /// Walk starts an attack only while the absolute angle to the target is below this many
    /// degrees.
    /// </summary>
    public int attackAngleMax = 40;
    public float attackSpeed = 1.5f;
    public float attackRotateSpeed = 20f;
    public float attackHitTime = 2f;
    /// <summary>
    /// Init recomputes this as the ATTACK1 clip length divided by its speed, plus conf.attackDelay.
    /// For example, a 1.5 s clip at speed 1.5 plus a 0.5 delay gives 1.5; halfAttackTime is then
    /// 1.5 / 1.5 = 1.
    /// </summary>
    public float attackTime = 1f;
    public float halfAttackTime = default(float);
    public float preAttackTime = 0.4f;
    /// <summary>
    /// True from entering ATTACK_IDLE until Update ends the wait. While it is set, ChangeState
    /// accepts only HIT, DYING or DEAD.
    /// </summary>
    private bool afterAttackDelayed = default(bool);
    private CharacterController characterController = default(CharacterController);
    private Transform target = default(Transform);
    public int attackcount = default(int);
    public Transform myTransform = default(Transform);
    public Animation myAnimation = default(Animation);
    private GameObject enemyLifeBar = default(GameObject);
    public float playerDistance = default(float);
    /// <summary>
    /// Queue of Transforms that PlayerWayPoint adds while the enemy is already heading to a
    /// waypoint; Walk takes them from the front.
    /// </summary>
    private ArrayList wayPoints = new ArrayList(10);
    public float angleWalk = default(float);
    public float time = default(float);
    /// <summary>
    /// direction and the fields down to clampedAngle are overwritten every frame by Walk, Flee and
    /// RotateTowardsPosition.
    /// </summary>
    public Vector3 direction = new Vector3(0.0f, 0.0f, 0.0f);
    public float timer = default(float);
    public bool lostSight = default(bool);
    public int walkCount = default(int);
    public int angleAbs = default(int);
    public float angle = default(float);
    public float maxRotation = default(float);
    public float clampedAngle = default(float);
    public bool goingToWayPoint = default(bool);
    public int i = default(int);
    public int iMaterial = default(int);
    public bool isBoss = default(bool);
    public EnemyConfig conf = default(EnemyConfig);
    public Globals globals = default(Globals);
    public GameObject survival = default(GameObject);
    public GameObject tutorial = default(GameObject);
    public bool debugDistance = default(bool);
    /// <summary>
    /// Shared by the OFENSIVE post-attack pause and by Flee; each of them resets it to 0 when its
    /// wait completes.
    /// </summary>
    private float tmpTimer = default(float);
    /// <summary>
    /// Advanced in Update only when audioTaunt is set; Taunt plays the clip once it reaches
    /// nextTaunt.
    /// </summary>
    private float tauntTimer = default(float);
    private float nextTaunt = default(float);
    /// <summary>
    /// Keeps a single Attack coroutine running, even if ATTACK is entered again while an earlier
    /// loop is still alive.
    /// </summary>
    public bool isAttacking = default(bool);
    public DamageInfo.ATTACK_TYPE damInfoAttackType = DamageInfo.ATTACK_TYPE.HIT;
    /// <summary>
    /// True while a swing's timing, projectile or sound step is under way; during that time
    /// ChangeState refuses everything except HIT, DYING and DEAD.
    /// </summary>
    public bool attackStarted = default(bool);
    /// <summary>
    /// Hit sets this on arrival and clears it if the enemy survives, so it stays set only after a
    /// fatal hit. Attack and the surviving Hit path check it to avoid overriding that outcome.
    /// </summary>
    public bool wasHit = default(bool);
    public bool allowPushBack = default(bool);
    /// <summary>
    /// Finds the player by tag twice; with no object tagged Player, reading .transform on the null
    /// result throws.
    /// </summary>
    public virtual void Start()
    {
        thePlayer = GameObject.FindWithTag("Player");
        target = GameObject.FindWithTag("Player").transform;
        characterController = (CharacterController)GetComponent(typeof(CharacterController));
        // Globals is read from the object named "_Main Camera"; survival and tutorial may be null,
        // and later code checks tutorial but not survival.
        globals = (Globals)GameObject.Find("_Main Camera").GetComponent(typeof(Globals));
        survival = GameObject.Find("Survival");
        tutorial = GameObject.Find("Tutorial");
        weapons = GetComponentsInChildren(typeof(EnemyWeaponCollision));
        myTransform = transform;
        if (((Globals.gameMode == GAME_MODE.SURVIVAL) || (Globals.gameMode == GAME_MODE.TOURNAMENT)) || (Globals.gameMode == GAME_MODE.CASH_TOURNAMENT))
        {
            visionRadius = 40f;
        }
    }
    public virtual void SetSpawnPoint(EnemySpawnPoint spawnPoint)
    {
        enemySpawnPoint = spawnPoint;
    }

    /// <summary>
    /// Retires this enemy only when a different spawn point asks and the main renderer is not seen
    /// by any camera. DEAD is applied first, then the spawn point this enemy still references is
    /// told it was reused.
    /// </summary>
    public virtual void EnemyReuse(EnemySpawnPoint spawnPoint)
    {
        if (enemySpawnPoint!=spawnPoint && !mainRenderer.isVisible)
        {
            ChangeState(STATE.DEAD);
            enemySpawnPoint.EnemyReused();
        }
    }

    /// <summary>
    /// Repeats the field initializers, so the defaults hold before Start or Init replace them.
    /// </summary>
    public enemy01() : base()
    {
        visionRadius = 5f;
        rotateSpeed = 120f;
        extraRunTime = 2f;
        damage = 1f;
        attackTargetAngleMin = 177;
        attackTargetAngleMax = 178;
        attackDistanceGap = 5f;
        attackDistance = 2f;
        attackTurnTime = 0.7f;
        attackAngleMax = 40;
        attackSpeed = 1.5f;
        attackRotateSpeed = 20f;
        attackHitTime = 2f;
        attackTime = 1f;
        preAttackTime = 0.4f;
        wayPoints = new System.Collections.ArrayList(10);
        maxLife = 40f;
        state = STATE.IDLE;
        previousState = STATE.IDLE;
        damInfoAttackType = DamageInfo.ATTACK_TYPE.HIT;
    }
    /// <summary>
    /// Prepares the enemy for a fresh life and can run again on a reused object. conf must be
    /// fetched first, because attack speed, life, armor and the broadcast damage all come from it.
    /// Update calls this itself when behaviour is still null.
    /// </summary>
    public virtual void Init()
    {
        conf = (EnemyConfig)gameObject.GetComponent(typeof(EnemyConfig));
        thePlayer = GameObject.FindWithTag("Player");
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        attackSpeed = conf.attackSpeed;
        attackType = conf.attackType;
        myTransform = transform;
        characterController = (CharacterController)GetComponent(typeof(CharacterController));
        target = GameObject.FindWithTag("Player").transform;
        // A new life bar is created on every call; entering DEAD destroys it.
        enemyLifeBar = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/EnemyLifeBar", typeof(GameObject)), transform.position, transform.rotation);
        myAnimation[Globals.ANIM_WALK].wrapMode = WrapMode.Loop;
        myAnimation[Globals.ANIM_RUN].layer = 1;
        myAnimation[Globals.ANIM_WALK].layer = 1;
        myAnimation[Globals.ANIM_IDLE1].layer = 1;
        myAnimation[Globals.ANIM_IDLE1].wrapMode = WrapMode.Loop;
        myAnimation[Globals.ANIM_ATTACK1].layer = 1;
        myAnimation[Globals.ANIM_ATTACK1].wrapMode = WrapMode.Once;
        myAnimation[Globals.ANIM_ATTACK1].speed = attackSpeed;
        myAnimation[Globals.ANIM_ATTACK2].layer = 1;
        myAnimation[Globals.ANIM_ATTACK2].wrapMode = WrapMode.Once;
        myAnimation[Globals.ANIM_ATTACK2].speed = attackSpeed;
        // ANIM_ATTACK3 is left unconfigured for dragons, and Attack always picks ATTACK1 for them.
        if (enemyType != ENEMY_TYPE.DRAGON)
        {
            myAnimation[Globals.ANIM_ATTACK3].layer = 1;
            myAnimation[Globals.ANIM_ATTACK3].wrapMode = WrapMode.Once;
            myAnimation[Globals.ANIM_ATTACK3].speed = attackSpeed;
        }
        myAnimation[Globals.ANIM_HIT1].layer = 1;
        myAnimation[Globals.ANIM_HIT1].wrapMode = WrapMode.ClampForever;
        myAnimation[Globals.ANIM_HIT1].speed = conf.hitAnimationSpeed;
        myAnimation[Globals.ANIM_DEATH1].layer = 1;
        myAnimation[Globals.ANIM_DEATH1].wrapMode = WrapMode.ClampForever;
        gameObject.SetActiveRecursively(true);
        // Needs ANIM_ATTACK1's speed, which is set a few lines above, so these steps must stay in
        // this order.
        attackTime = myAnimation[Globals.ANIM_ATTACK1].length / myAnimation[Globals.ANIM_ATTACK1].speed;
        attackTime += conf.attackDelay;
        halfAttackTime = attackTime / 1.5f;
        if (mainRenderer==null) mainRenderer = (MeshRenderer)gameObject.GetComponentInChildren(typeof(MeshRenderer));
        behaviour = (EnemyBehaviour)GetComponent(typeof(EnemyBehaviour));
        maxLife = conf.health;
        // Sent to this object and all its children; receivers are optional, so a missing handler
        // is not an error.
        gameObject.BroadcastMessage("SetHit", conf.damage, SendMessageOptions.DontRequireReceiver);
        gameObject.BroadcastMessage("SetParent", this, SendMessageOptions.DontRequireReceiver);
        maxLife = conf.health;
        // For example, conf.health 100 gives a boss 110 life and a normal enemy 60.
        if (isBoss) maxLife *= 1.1f; else maxLife *= 0.6f;
        life = maxLife;
        goingToWayPoint = false;
        // A swing cut off when the object was deactivated must not block the new life.
        isAttacking = false;
        attackStarted = false;
        afterAttackDelayed = false;
        armor = conf.armor + 0.5f;
        if (mapIndicator!=null) mapIndicator.active = true;
        characterController.detectCollisions = true;

        // SPAWN2 shows the idle animation and, via WaitSpawnTime, moves to IDLE after one second.
        ChangeState(STATE.SPAWN2);
    }
    /// <summary>
    /// Two guards come before any change. A dying enemy can only become DEAD. While a swing is in
    /// progress (ATTACK with attackStarted) or the post-swing wait runs (ATTACK_IDLE with
    /// afterAttackDelayed), only HIT, DYING and DEAD get through. For example, Update asking for
    /// WALK in mid-swing is dropped, but a HIT is applied. state is assigned before the switch, so
    /// coroutines started here already see the new state.
    /// </summary>
    public virtual void ChangeState(STATE newState)
    {
        if (state==STATE.DYING && newState!=STATE.DEAD) return;
        
        if (newState!=STATE.DYING && newState!=STATE.DEAD && newState!=STATE.HIT && ((state==STATE.ATTACK_IDLE && afterAttackDelayed) || (state==STATE.ATTACK && attackStarted))) return;
        
        previousState = state;
        state = newState;
        switch (newState)
        {
            case STATE.SPAWN:
                gameObject.active = true;
                characterController.detectCollisions = true;
                // SPAWN writes IDLE directly without running the IDLE case; WaitSpawnTime enters
                // IDLE properly one second later.
                state = STATE.IDLE;
                StartCoroutine_Auto(WaitSpawnTime());
                break;

            case STATE.IDLE:
                myAnimation.CrossFade(Globals.ANIM_IDLE1);
                // Move with a zero vector only lets the controller settle in place; it does not
                // apply gravity.
                characterController.Move(Vector3.zero);
                goingToWayPoint = false;
                target = thePlayer.transform;
                break;

            case STATE.SPAWN2:
                myAnimation.CrossFade(Globals.ANIM_IDLE1);
                characterController.Move(Vector3.zero);
                goingToWayPoint = false;
                target = thePlayer.transform;
                StartCoroutine_Auto(WaitSpawnTime());
                break;

            case STATE.WALK:
                CrossFadeAnimation(Globals.ANIM_WALK);
                break;

            case STATE.ATTACK:
                if (tutorial!=null) tutorial.SendMessage("ShowTutorial", 3);
                // If an Attack loop is already running, the new coroutine returns at once because
                // isAttacking is set.
                StartCoroutine_Auto(Attack());
                break;

            case STATE.HIT:
                // The hit reaction plays from its start, and idle is queued to follow it.
                CrossFadeAnimation(Globals.ANIM_HIT1, Globals.ANIM_IDLE1);
                break;

            case STATE.DYING:
                // With collisions off, the player's controller can pass through the dying body.
                characterController.detectCollisions = false;
                CrossFadeAnimation(Globals.ANIM_DEATH1);
                StartCoroutine_Auto(Die());
                if (isBoss && Globals.gameMode == GAME_MODE.DUNGEON) GameObject.Find("Dungeon").SendMessage("UnlockPortalExitRoom", SendMessageOptions.DontRequireReceiver);
                break;

            case STATE.DEAD:
                if (isBoss) thePlayer.SendMessage("BossRemover");
                if (enemyLifeBar!=null) UnityEngine.Object.Destroy(enemyLifeBar);
                gameObject.SetActiveRecursively(false);
                Globals.DeactivateEnemy(gameObject);
                break;

            case STATE.ATTACK_DEFENDED:
                // Plays ATTACK1 backwards by negating its speed. WaitAttackDefended restores
                // attackSpeed and re-enters ATTACK after one second.
                myAnimation[Globals.ANIM_ATTACK1].wrapMode = WrapMode.Once;
                myAnimation[Globals.ANIM_ATTACK1].speed = myAnimation[Globals.ANIM_ATTACK1].speed * -1;
                StartCoroutine_Auto(WaitAttackDefended());
                break;

            case STATE.FLEE:
                CrossFadeAnimation(Globals.ANIM_WALK);
                break;

            case STATE.ATTACK_IDLE:
                // Only sets the flag; Update ends the wait once attackTime has passed since
                // attackStart.
                afterAttackDelayed = true;
                break;
            default:
                break;   
        }
    }
    /// <summary>
    /// Waits the configured delay for this one-based attack number, then plays the weapon sound
    /// once per clip length for as long as state stays ATTACK. For example, a 1.2 s clip at speed
    /// 1.5 sounds every 0.8 s.
    /// </summary>
    public virtual IEnumerator AttackSound(string attackAnim, int attackType)
    {
        if ((attacksSoundDelay.Length>=attackType) && !(attacksSoundDelay[attackType-1]<=0)) yield return new WaitForSeconds(attacksSoundDelay[attackType-1]);
        while (state==STATE.ATTACK)
        {
            if (audioWeapon!=null) audioSource.PlayOneShot(audioWeapon);
            yield return new WaitForSeconds(myAnimation[attackAnim].length / myAnimation[attackAnim].speed);
        }
    }
    /// <summary>
    /// Rewind makes the clip restart from the beginning, even if it is already playing.
    /// </summary>
    public virtual void CrossFadeAnimation(string anim)
    {
        myAnimation.Rewind(anim);
        myAnimation.CrossFade(anim);
    }
    public virtual void CrossFadeAnimation(string anim, string animQ)
    {
        CrossFadeAnimation(anim);
        // The queued clip fades in over 0.1 s, after the other playing clips complete.
        myAnimation.CrossFadeQueued(animQ, 0.1f, QueueMode.CompleteOthers);
    }
    public virtual IEnumerator WaitSpawnTime()
    {
        yield return new WaitForSeconds(1f);
        ChangeState(STATE.IDLE);
    }
    public virtual IEnumerator WaitAttackDefended()
    {
        yield return new WaitForSeconds(1f);
        myAnimation[Globals.ANIM_ATTACK1].speed = attackSpeed;
        myAnimation[Globals.ANIM_ATTACK1].wrapMode = WrapMode.Loop;
        ChangeState(STATE.ATTACK);
    }
    /// <summary>
    /// Ignores repeat calls while already defended, so the reversed animation and its one-second
    /// timer are not restarted.
    /// </summary>
    public virtual void AttackDefended()
    {
        if (state == STATE.ATTACK_DEFENDED) return;
        ChangeState(STATE.ATTACK_DEFENDED);
    }
    /// <summary>
    /// Only OFENSIVE and DEFENSIVE behaviours react; for NORMAL this does nothing.
    /// </summary>
    public virtual void FinishedAttack()
    {
        if (behaviour.behaviourType==ENEMY_BEHAVIOUR_TYPE.OFENSIVE) ChangeState(STATE.IDLE); else if (behaviour.behaviourType==ENEMY_BEHAVIOUR_TYPE.DEFENSIVE) ChangeState(STATE.FLEE);
    }
    /// <summary>
    /// playerDistance is refreshed before anything else so every branch uses this frame's value.
    /// The three behaviour blocks differ only where noted: OFENSIVE re-attacks after a pause, and
    /// only DEFENSIVE handles FLEE.
    /// </summary>
    public virtual void Update()
    {
        playerDistance = (myTransform.position-thePlayer.transform.position).magnitude;
        if (behaviour==null)
        {
            UnityEngine.Debug.LogWarning(RuntimeServices.op_Addition("behaviour is null on Game Object:", gameObject.name), gameObject);
            Init();
        } else
        {
            if (audioTaunt!=null) tauntTimer += Time.deltaTime;
            switch (behaviour.behaviourType)
            {
                case ENEMY_BEHAVIOUR_TYPE.NORMAL:
                    switch (state)
                    {
                        case STATE.IDLE:
                            // Inside visionRadius the enemy starts walking. Outside it, a target
                            // other than the player (such as a waypoint) re-enters IDLE, which
                            // resets target to the player.
                            if (!(playerDistance>=visionRadius)) ChangeState(STATE.WALK); else if (target!=thePlayer.transform) ChangeState(STATE.IDLE);
                            Taunt();
                            break;

                        case STATE.WALK:
                            Walk();
                            Taunt();
                            break;

                        case STATE.ATTACK:
                            RotateTowardsPosition(target.position, attackRotateSpeed);
                            // Rotating twice in the same frame lets archers turn at twice
                            // attackRotateSpeed while attacking.
                            if (enemyType==ENEMY_TYPE.GOBLIN_ARCHER) RotateTowardsPosition(target.position, attackRotateSpeed);
                            // The request is refused by ChangeState while a swing is in progress,
                            // so the enemy finishes the swing before it can chase.
                            if (!(playerDistance<=attackDistance+attackDistanceGap)) ChangeState(STATE.WALK);
                            break;

                        case STATE.ATTACK_IDLE:
                            // afterAttackDelayed must be cleared before asking for WALK, or
                            // ChangeState's guard would reject the request.
                            if (!(Time.time<=attackStart+attackTime))
                            {
                                afterAttackDelayed = false;
                                ChangeState(STATE.WALK);
                            }
                            break;

                        case STATE.HIT:
                            // While in HIT, the enemy is pushed along the player's forward
                            // direction at conf.pushBackForce units per second; SimpleMove also
                            // applies gravity.
                            if (allowPushBack) characterController.SimpleMove(thePlayer.transform.TransformDirection(Vector3.forward)*conf.pushBackForce);
                            break;

                        default:
                            break;
                    }
                    break;

                case ENEMY_BEHAVIOUR_TYPE.OFENSIVE:
                    switch (state)
                    {
                        case STATE.IDLE:
                            // Right after an attack, the enemy waits behaviour.idleTime and
                            // attacks again, without checking distance or angle.
                            if (previousState==STATE.ATTACK)
                            {
                                tmpTimer += Time.deltaTime;
                                if (tmpTimer>=behaviour.idleTime)
                                {
                                    tmpTimer = 0;
                                    ChangeState(STATE.ATTACK);
                                }
                            } else if (!(playerDistance>=visionRadius)) ChangeState(STATE.WALK); else if (target!=thePlayer.transform) ChangeState(STATE.IDLE);
                            Taunt();
                            break;

                        case STATE.WALK:
                            Walk();
                            Taunt();
                            break;

                        case STATE.ATTACK:
                            RotateTowardsPosition(target.position, attackRotateSpeed);
                            if (enemyType==ENEMY_TYPE.GOBLIN_ARCHER) RotateTowardsPosition(target.position, attackRotateSpeed);
                            if (!(playerDistance<=attackDistance+attackDistanceGap)) ChangeState(STATE.WALK);
                            break;

                        case STATE.ATTACK_IDLE:
                            if (!(Time.time<=attackStart+attackTime))
                            {
                                afterAttackDelayed = false;
                                ChangeState(STATE.WALK);
                            }
                            break;

                        case STATE.HIT:
                            if (allowPushBack) characterController.SimpleMove(thePlayer.transform.TransformDirection(Vector3.forward)*conf.pushBackForce);
                            break;

                        default:
                            break;
                    }
                    break;

                case ENEMY_BEHAVIOUR_TYPE.DEFENSIVE:
                    switch (state)
                    {
                        case STATE.IDLE:
                            if (!(playerDistance>=visionRadius)) ChangeState(STATE.WALK); else if (target!=thePlayer.transform) ChangeState(STATE.IDLE);
                            Taunt();
                            break;

                        case STATE.WALK:
                            Walk();
                            Taunt();
                            break;

                        case STATE.ATTACK:
                            RotateTowardsPosition(target.position, attackRotateSpeed);
                            if (!(playerDistance<=attackDistance+attackDistanceGap)) ChangeState(STATE.WALK);
                            break;

                        case STATE.ATTACK_IDLE:
                            if (!(Time.time<=attackStart+attackTime))
                            {
                                afterAttackDelayed = false;
                                ChangeState(STATE.WALK);
                            }
                            break;

                        case STATE.HIT:
                            if (allowPushBack) characterController.SimpleMove(thePlayer.transform.TransformDirection(Vector3.forward)*conf.pushBackForce);
                            break;

                        // Only this behaviour block handles FLEE, which FinishedAttack enters for
                        // DEFENSIVE enemies.
                        case STATE.FLEE:
                            Flee();
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// lastAttack starts at attackTime, so the first frame's deltaTime pushes it over the threshold
    /// and the first swing begins at once. The swing ends with ATTACK_IDLE, which ends the loop, so
    /// one entry into ATTACK normally yields one swing.
    /// </summary>
    public virtual IEnumerator Attack()
    {
        if (isAttacking) yield break;
        isAttacking = true;
        float lastAttack = attackTime;
        while (state==STATE.ATTACK)
        {
            lastAttack += Time.deltaTime;
            if (lastAttack>attackTime)
            {
                attackStart = Time.time;
                attackStarted = true;
                string attackAnim = null;
                // Random.Range with ints returns 0 to 13, and integer division by 5 maps 0–4 to 0,
                // 5–9 to 1 and 10–13 to 2, giving chances of 5/14, 5/14 and 4/14.
                int attackIndex = UnityEngine.Random.Range(0, 14)/5;
                if (attackIndex==0 || enemyType==ENEMY_TYPE.DRAGON) attackAnim = Globals.ANIM_ATTACK1; else if (attackIndex==1) attackAnim = Globals.ANIM_ATTACK2; else attackAnim = Globals.ANIM_ATTACK3;
                CrossFadeAnimation(attackAnim);
                myAnimation.CrossFadeQueued(Globals.ANIM_IDLE1);
                // Each weapon may register hits for one clip length divided by the clip speed.
                for (int w = 0; w < weapons.Length; w++)
                {
                    ((EnemyWeaponCollision)weapons[w].GetComponent(typeof(EnemyWeaponCollision))).AllowWeaponHit(myAnimation[attackAnim].length/myAnimation[attackAnim].speed);
                }
                lastAttack = 0;
                // Ranged types wait half the clip, then fire a projectile from
                // projectileLaunchPoint that carries conf.damage and the hit sound.
                if ((enemyType==ENEMY_TYPE.GOBLIN_ARCHER) || (enemyType==ENEMY_TYPE.DRAGON))
                {
                    yield return new UnityEngine.WaitForSeconds(myAnimation[attackAnim].length/myAnimation[attackAnim].speed/2);
                    launchPoint.pos = projectileLaunchPoint.position;
                    launchPoint.rot = projectileLaunchPoint.rotation;
                    Globals.ActivateArrow(launchPoint, characterController, new DamageInfo(conf.damage, damInfoAttackType), audioWeaponHit);
                }
                else if ((attacksSoundDelay.Length>attackIndex) && (!(attacksSoundDelay[attackIndex]<=0))) yield return new UnityEngine.WaitForSeconds(attacksSoundDelay[attackIndex]);
                // The sound is skipped if the state changed during the wait, for example to HIT.
                if (audioWeapon!=null && state==STATE.ATTACK) audioSource.PlayOneShot(audioWeapon);
                attackStarted = false;
                // After a fatal hit wasHit stays set, so the post-swing wait is not entered over
                // DYING.
                if (!wasHit && state!=STATE.HIT) ChangeState(STATE.ATTACK_IDLE);
            }
            yield return null;
        }
        isAttacking = false;
    }
    /// <summary>
    /// In dungeons the spawn point is told of the kill; otherwise the Survival object is, and that
    /// object must exist. The chest drop uses the boss amount for bosses. The wait uses the death
    /// clip's raw length, not length divided by speed.
    /// </summary>
    public virtual IEnumerator Die()
    {
        if ((Globals.gameMode==GAME_MODE.DUNGEON)) enemySpawnPoint.EnemyKilled(); else survival.SendMessage("EnemyKilled", isBoss);
        Physics.IgnoreCollision(base.collider, thePlayer.collider);
        if (audioDeath!=null) audioSource.PlayOneShot(audioDeath);
        if (isBoss && Globals.gameMode==GAME_MODE.DUNGEON) Globals.ShowOverlayText(Localization.instance.Get("STR_BOSS_ROOM_END"));
        if (Globals.gameMode==GAME_MODE.DUNGEON) Globals.ActivateChest(transform.position, isBoss?conf.dropAmountBoss:conf.dropAmount, isBoss);
        yield return new UnityEngine.WaitForSeconds(myAnimation[Globals.ANIM_DEATH1].length);
        enemyLifeBar.SetActive(false);
        int i = 0;
        while (i<75)
        {
            // The body sinks only from frame 11 to frame 74. At 60 fps those 64 frames take about
            // 1.07 s, which moves it down about 1.33 units.
            if (i>10) myTransform.Translate(-Vector3.up*Time.deltaTime*1.25f);
            yield return null;
            ++i;
        }
        gameObject.BroadcastMessage("Disable", null, SendMessageOptions.DontRequireReceiver);
        ChangeState(STATE.DEAD);
    }public virtual void OnControllerColliderHit (ControllerColliderHit hit)
    {
        // While dying, contact with the floor or the player drops collision with that collider, so
        // the sinking body can pass through.
        if (state==STATE.DYING) if ((hit.gameObject.tag==Globals.TAG_FLOOR_COLLIDER) || (hit.gameObject.tag==Globals.TAG_PLAYER)) Physics.IgnoreCollision(characterController.collider, hit.collider);
    }
    /// <summary>
    /// A bare damage number is treated as a MAGIC attack.
    /// </summary>
    public virtual IEnumerator Hit(float damage)
    {
        return Hit(new DamageInfo(damage, DamageInfo.ATTACK_TYPE.MAGIC));
    }
    /// <summary>
    /// Damage is reduced by armor and clamped to 0–1000. For example, 10 against armor 2.5 removes
    /// 7.5, while 2 removes nothing. Life is floored at 0. Hits on a dying or dead enemy are
    /// ignored.
    /// </summary>
    public virtual IEnumerator Hit(DamageInfo damageInfo)
    {
        if (state==STATE.DYING || state==STATE.DEAD) yield break;
        wasHit = true;
        float damage = damageInfo.damage;
        damage = Mathf.Clamp(damage-armor, 0f, 1000f);
        life = life-damage;
        if (!(life>=0)) life = 0f;
        // Bosses are never pushed back; other enemies are when the hit asks for it or their config
        // has a positive push force.
        allowPushBack = (((damageInfo.pushBack || (conf.pushBackForce>0)) && !isBoss)?true:false);
        ((EnemyLifeBar)enemyLifeBar.GetComponent(typeof(EnemyLifeBar))).SetTarget(transform, life/maxLife);
        if (mainMat!=null) StartCoroutine_Auto(HitFlash());
        // A surviving enemy clears wasHit at once. It plays the hit reaction only for push-backs,
        // for configs that react to every hit, or for arrows, waiting one clip length. It then
        // resumes walking unless wasHit was set again and left set, as a fatal hit arriving during
        // the wait does.
        if (life>0)
        {
            wasHit = false;
            if (allowPushBack || conf.hitAnimationOnEveryHit || (damageInfo.attackType==DamageInfo.ATTACK_TYPE.ARROW))
            {
                ChangeState(STATE.HIT);
                yield return new UnityEngine.WaitForSeconds(myAnimation[Globals.ANIM_HIT1].length / myAnimation[Globals.ANIM_HIT1].speed);
            }
            if (!wasHit) ChangeState(STATE.WALK);
        } else
        {
            // Score, the kill achievement and the challenge counters are updated before DYING
            // starts, and only on the hit that brings life to 0.
            Globals.AddScore(1);
            AchievementsManager.instance.AddToKey("MonsterKillCount", 1, false, true);
            ChallengeManager.instance.AddCount(1, 1);
            if (isBoss) ChallengeManager.instance.AddCount(1, 2);
            ChangeState(STATE.DYING);
        }
    }
    /// <summary>
    /// Swaps every renderer to its hit material for Constants.HIT_FLASH_DURATION, then restores the
    /// normal ones by the same index.
    /// </summary>
    public virtual IEnumerator HitFlash()
    {
        mainRenderer.material = mainHitMat;
        for (int i = 0; i<extraRenderers.Length; i++) extraRenderers[i].material = extraHitMats[i];
        yield return new UnityEngine.WaitForSeconds(Constants.HIT_FLASH_DURATION);
        mainRenderer.material = mainMat;
        for (int j = 0; j<extraRenderers.Length; j++) extraRenderers[j].material = extraMats[j];
    }
    /// <summary>
    /// Turns toward the target at attackRotateSpeed and moves forward at behaviour.speed. In
    /// waypoint mode, the first else below pairs with the wayPoints.Count check and the else-if
    /// pairs with the distance check. Reaching within attackDistance / 2 of a waypoint advances to
    /// the next one or returns to the player. The player coming within attack range plus the gap
    /// drops the queue.
    /// </summary>
    public virtual void Walk()
    {
        angleWalk = RotateTowardsPosition(target.position, attackRotateSpeed);
        direction = myTransform.TransformDirection(Vector3.forward*behaviour.speed);
        characterController.SimpleMove(direction);
        if (goingToWayPoint)
        {
            if ((myTransform.position-target.position).magnitude<attackDistance/2) if (wayPoints.Count>0)
            {
                target = (Transform)((!((wayPoints[0])is Transform))?RuntimeServices.Coerce(wayPoints[0], typeof(Transform)):wayPoints[0]);
                wayPoints.RemoveAt(0);
            } else
            {
                target = GameObject.FindWithTag("Player").transform;
                goingToWayPoint = false;
            } else if ((myTransform.position-thePlayer.transform.position).magnitude<attackDistance+attackDistanceGap)
            {
                wayPoints.Clear();
                target = thePlayer.transform;
                goingToWayPoint = false;
            }
        } else if (((myTransform.position-target.position).magnitude<attackDistance) && !(Mathf.Abs(angleWalk)>=attackAngleMax)) ChangeState(STATE.ATTACK);
    }
    public virtual void Taunt()
    {
        if (audioTaunt==null) return;
        if (tauntTimer>=nextTaunt)
        {
            UnityEngine.Debug.Log("Taunt");
            audioSource.PlayOneShot(audioTaunt);
            tauntTimer = 0;
            // The next taunt comes after a random 3 to 30 seconds.
            nextTaunt = UnityEngine.Random.Range(3f, 30f);
        }
    }
    public virtual void Flee()
    {
        // inverse turns the enemy away from the target at 240 degrees per second. After
        // behaviour.fleeTimer seconds it goes back to WALK.
        angleWalk = RotateTowardsPosition(target.position, 240f, true);
        direction = myTransform.TransformDirection(Vector3.forward*behaviour.fleeSpeed);
        characterController.SimpleMove(direction);
        tmpTimer += Time.deltaTime;
        if (tmpTimer>=behaviour.fleeTimer)
        {
            tmpTimer = 0;
            ChangeState(STATE.WALK);
        }
    }
    public virtual float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed)
    {
        return RotateTowardsPosition(targetPos, rotateSpeed, false);
    }

    
    /// <summary>
    /// Returns the signed yaw to targetPos in degrees (57.29578 is 180/π), positive to the right,
    /// and turns by at most rotateSpeed × deltaTime. For example, a target 90° to the right with
    /// speed 20 and deltaTime 0.02 turns 0.4° and returns 90. Inside the attackTargetAngle range it
    /// returns 0 without turning, and Walk's facing check reads that 0 as well.
    /// </summary>
    public virtual float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed, bool inverse)
    {
        Vector3 relative = myTransform.InverseTransformPoint(targetPos);
        angle = Mathf.Atan2(relative.x, relative.z)*57.29578f;
        angleAbs = (int)Mathf.Abs(angle);
        if (angleAbs>=attackTargetAngleMin && angleAbs<=attackTargetAngleMax) return 0;
        maxRotation = rotateSpeed*Time.deltaTime;
        clampedAngle = Mathf.Clamp(angle, -maxRotation, maxRotation);
        if (inverse) clampedAngle = -clampedAngle;
        myTransform.Rotate(0f, clampedAngle, 0f);
        return angle;
    }
    /// <summary>
    /// The first waypoint becomes the target immediately; later ones are queued until Walk reaches
    /// the current one. The WALK request can be refused mid-swing, but goingToWayPoint still stays
    /// set.
    /// </summary>
    public virtual void PlayerWayPoint(Transform pos)
    {
        if (goingToWayPoint) wayPoints.Add(pos); else
        {
            goingToWayPoint = true;
            target = pos;
            ChangeState(STATE.WALK);
        }
    }
    /// <summary>
    /// Init scales life by isBoss, so this must run before Init to take effect.
    /// </summary>
    public virtual void SetBoss(bool boss)
    {
        isBoss = boss;
    }
    /// <summary>
    /// Yellow marks the vision radius, red the range where an attack starts, and blue the range
    /// beyond which an attack is abandoned.
    /// </summary>
    public virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, visionRadius);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackDistance);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, attackDistance+attackDistanceGap);
    }
    public virtual void Main() {}
}
