/*
 * Drives one fighter in a two-character side-view fight: the public button methods set request
 * flags, and each Update turns those flags into movement and attack states, then moves the
 * character. The move step applies speed, a gravity velocity and a fading impulse, snaps to the
 * ground, blocks overlap with the enemy and clamps to the level edges. Animator triggers go out
 * only through SetStateAnimatorMove and SetStateAnimatorAttack. While isBusyAttackAnimation is
 * set, walking, jumping and new attacks are held back until EndBusyAttackAnimation clears it.
 * SetDamage handles incoming hits, and delayed resets for combos, freeze and stun run on Invoke
 * timers.
 */
using System;
using UnityEngine;

/// <summary>
/// Expects an Animator, an AttackTriggersController and a PlayerParameters component on the same
/// GameObject; they are fetched in Awake and Start.
/// </summary>
public class BasePlayerController : MonoBehaviour
{
    #region Inspector Settings

    // Speed walking
    public float moveSpeed = 5f;
    // Speed jumping
    public float jumpSpeed = 17f;
    
    /// <summary>
    /// Gates CheckControlMove and ControlButton. Start, EndStun and EndHook are the only places
    /// that set it back to true.
    /// </summary>
    private bool isControlEnabled = true;
    // Value of acceleration at free fall
    private float speedGravity = 1.15f;

    // Boundary level for identification of edge 
    public float levelEdgeX = 14f;
    /// <summary>
    /// Extra margin kept on the side the character faces. With levelEdgeX 14 and facing right, the
    /// allowed range is -14 to 13.5.
    /// </summary>
    private float fixedLookingX = 0.5f;

    // Force of expulsion at intersection of two objects
    private float forceExpulsion = 5f;
    // Force of impulse at impact
    private Vector3 forceImpulse = Vector2.zero;
    // Speed of fading impulse
    private float speedFadingImpulse = 5f;

    // Maximum health
    private float maxHealth = 100f;
    // Maximum angry
    private float maxAngry = 100f;

    #endregion

    #region Variables

    /// <summary>
    /// Assigned in Awake so it exists before Start and the trigger calls below use it.
    /// </summary>
    private Animator animator;
    // Current speed; 0-stay; positive - to right pointing character  ; negative - to left pointing character
    private float currentSpeed;

    protected bool isGrounded;
    protected bool isSitDown;

    /// <summary>
    /// Input request flags. The public Start/Stop methods set and clear them, and CheckControlMove
    /// reads them each frame.
    /// </summary>
    private bool needJump;
    private bool needMoveRight;
    private bool needMoveLeft;
    private bool needBlock;
    private bool needSitDown;

    /// <summary>
    /// Set by SetStateAnimatorAttack for any state other than Unknown and cleared only in
    /// EndBusyAttackAnimation. While set, move triggers, jumps, walking and new attacks are
    /// suppressed, and facing is frozen.
    /// </summary>
    private bool isBusyAttackAnimation = false;

    /// <summary>
    /// While true, Update returns at once, so there is no gravity, movement or input.
    /// </summary>
    private bool isFreezing = false;

    /// <summary>
    /// Vertical velocity in units per second. Jump sets it to 24, CheckGravity lowers it while
    /// airborne, and it is zeroed on the ground and when a hit lands.
    /// </summary>
    private float gravityY = 0f;

    // Flags of blocking character at level border
    protected bool isEdgeRight;
    protected bool isEdgeLeft;

    /// <summary>
    /// Floor height. CheckGrounded clamps the position to it.
    /// </summary>
    private float groundY = 0f;
    /// <summary>
    /// Set by HitToEnemy when the current attack connects. EndBusyAttackAnimation reads it to
    /// advance or reset the combo counters, then clears it.
    /// </summary>
    private bool isHitToEnemy = false;

    [HideInInspector]
    public int countHittingHang = 0;
    [HideInInspector]
    public int countHittingLeg = 0;

    // Current presentation of character
    private StateAnimatorMove currentStateMove = StateAnimatorMove.Unknown;
    // Current attack of character
    private StateAttack currentStateAttack = StateAttack.None;
    // Current animation state
    private StateAnimatorAction currentStateAction = StateAnimatorAction.Unknown;
    // Last stay attack
    private StateAnimatorAction lastStateAttack = StateAnimatorAction.Unknown;

    /// <summary>
    /// Corner transforms of the collision rect built in GetBorderRect. Their order does not matter
    /// because Min and Abs are used.
    /// </summary>
    public Transform borderLeftBottom;
    public Transform borderRightTop;

    /// <summary>
    /// Opponent, which may be null. It decides facing, push-apart, the impulse direction in
    /// SetDamage and where spikes appear.
    /// </summary>
    public BasePlayerController enemyPlayer;

    // Triggers of attack and block
    private AttackTriggersController attackTriggersController;

    // Static parameters
    private PlayerParameters parameters;

    // UI controllers
    [HideInInspector]
    public GamePlayerUI userUI;

    // Current health
    private float currentHealth = 0f;
    private float currentAngry = 0f;

    // Need to fix intersection
    private bool needFixedIntersect;

    /// <summary>
    /// Set by Deactivate. Update then skips input, and SetStateAnimatorAttack ignores every call,
    /// but the character still falls and is still pushed.
    /// </summary>
    protected bool isDeactivated = false;

    /// <summary>
    /// Spawn point for the block effect and for the laser.
    /// </summary>
    public Transform spawnerBlockFX;
    /// <summary>
    /// Spawn point for the hook.
    /// </summary>
    public Transform spawnerBlockRightFX;

    /// <summary>
    /// Set by AddedHook. CheckHook drops it once it reports free, and SetDamage releases it when
    /// this character is hit.
    /// </summary>
    private Hook hook;

    #endregion

    #region Mono

	private void Awake()
	{
        animator = GetComponent <Animator>();
	}

    // Use this for initialization
    public virtual void Start ()
    {
        attackTriggersController = GetComponent<AttackTriggersController>();
        parameters = GetComponent<PlayerParameters>();

        currentHealth = parameters.health;
        maxHealth = parameters.health;

        RefreshUI();

        EnabledControl();

        // If state move is unknown - then started
        if (currentStateMove == StateAnimatorMove.Unknown)
        {
            DisabledControl();

            animator.SetTrigger("startRound");
        }
    }

    /// <summary>
    /// Requires Start to have run (or SetLayer to have been called), because
    /// attackTriggersController is assigned there.
    /// </summary>
    public void InitTriggers(BasePlayerController player)
    {
        attackTriggersController.InitTriggers(player);
    }

    // Check grounded
    private Vector3 CheckGrounded(Vector3 pos)
    {
        if (pos.y <= groundY)
        {
            // If before jump
            if (!isGrounded)
            {
                currentStateMove = StateAnimatorMove.Unknown;
            }

            isGrounded = true;
            // I don't know why, but does not work without this
            animator.SetTrigger("endAttackAnimation");

            // Fix endTakeDamageJump animation bug
            animator.SetBool("endTakeDamageJumpBool", true);

            pos.y = groundY;
        }
        else
        {
            isGrounded = false;
        }

        return pos;
    }

    // Check gravity
    private void CheckGravity()
    {
        if (isGrounded)
        {
            gravityY = 0f;
        }
        else
        {
            gravityY -= speedGravity;
        }
    }

    /// <summary>
    /// Builds the frame offset from currentSpeed and gravityY, plus the impulse. Horizontal speed
    /// is dropped while a ground attack plays (the hasMoveX branch), but attacks in the air keep
    /// their speed. Example: speed 5, gravityY 0, dt 0.02 gives a 0.1 step in x.
    /// </summary>
    private Vector3 MovePlayer(Vector3 pos)
    {
        bool hasMoveX = false;
        
        // If jump attack
        if (isGrounded && isBusyAttackAnimation)
        {
            hasMoveX = true;
        }

        Vector3 move = new Vector3(hasMoveX ? 0f : currentSpeed * Time.deltaTime, gravityY * Time.deltaTime, 0f);
        // Move player
        // The impulse shrinks linearly toward zero. The hit-jump impulse (0.1, 0.3) has length
        // about 0.32 and fades at 0.4 per second in about 0.8 s. A 0.2 push fading at 5 per second
        // is gone in 0.04 s.
        forceImpulse = Vector3.MoveTowards(forceImpulse, Vector3.zero, speedFadingImpulse * Time.deltaTime);

        return pos + move + forceImpulse;
    }

    // Update is called once per frame
    protected virtual void Update ()
    {
        // A timeScale of 0 is treated as a pause, and nothing moves.
        if (Time.timeScale == 0f)
        {
            return;
        }
        if (isFreezing)
        {
            return;
        }

        Vector3 pos = transform.position;

        // Facing follows the enemy only on the ground and outside an action, so jumps and attacks
        // keep their direction. With no enemy the character faces right.
        if (isGrounded && !isBusyAttackAnimation)
        {
            // Default look to enemy
            if (enemyPlayer)
            {
                if (transform.position.x > enemyPlayer.transform.position.x)
                {
                    LookLeft();
                }
                else
                {
                    LookRight();
                }
            }
            // By default smooth default look character to right
            else
            {
                LookRight();
            }
        }

        // Deactivated characters skip input but still fall and collide.
        if (!isDeactivated)
        {
            CheckControlMove();
            CheckControlAttack();
        }

        CheckGravity();        

        pos = MovePlayer(pos);        
        // Grounding runs after the move so a landing that would pass below groundY is clamped in
        // the same frame.
        pos = CheckGrounded(pos);

        pos = Ejection(pos);
        
        transform.position = pos;

        // Redraw UI
        if (userUI)
        {
            userUI.RefreshBusyImage(isBusyAttackAnimation);
        }

        CheckHook();
    }

    /// <summary>
    /// Once the hook reports free, the reference is dropped and SkillHookEnd plays, which also
    /// marks the character busy.
    /// </summary>
    private void CheckHook()
    {
        if (hook)
        {
            if (hook.GetIsFree())
            {
                hook = null;

                SetStateAnimatorAttack(StateAnimatorAction.SkillHookEnd);
            }
        }
    }

    /// <summary>
    /// Corrects the proposed position in three steps. It reverts x if that position would overlap
    /// the enemy, pushes away when the current rects already overlap, and clamps to the level edges
    /// using half the rect width. Example: levelEdgeX 14, facing right, width 1, proposed x 13.2:
    /// 13.2 + 0.5 &gt; 13.5, so x becomes 13.0 and isEdgeRight is set.
    /// </summary>
    private Vector3 Ejection(Vector3 pos)
    {
        // Fixed intersection
        bool needFixedXPosition;
        // Only x is reverted, so falling and landing still happen while the characters touch.
        pos = FixedPositionIntersect(pos, out needFixedXPosition);

        if (needFixedXPosition)
        {
            pos.x = transform.position.x;
        }

        // Border
        Rect borderRect = GetBorderRect();

        // Check enemy player touch
        if (enemyPlayer)
        {
            // Check collision
            Rect borderEnemyPlayer = enemyPlayer.GetBorderRect();

            // If collision then expulsion
            if (borderRect.Overlaps(borderEnemyPlayer))
            {
                // When both x values are equal, the else branch pushes this character right. Each
                // fighter runs this check on itself, so both move apart.
                if (transform.position.x < enemyPlayer.transform.position.x)
                {
                    pos.x -= forceExpulsion * Time.deltaTime;
                }
                else
                {
                    pos.x += forceExpulsion * Time.deltaTime;
                }
            }
        }

        // Check level oundary
        float minX = -levelEdgeX + (IsLookingRight() ? 0f : fixedLookingX);
        float maxX = levelEdgeX - (IsLookingRight() ? fixedLookingX : 0f);

        if (pos.x - borderRect.width / 2f < minX)
        {
            pos.x = minX + borderRect.width / 2f;
            isEdgeLeft = true;
        }
        else
        {
            isEdgeLeft = false;
        }

        if (pos.x + borderRect.width / 2f > maxX)
        {
            pos.x = maxX - borderRect.width /2f;
            isEdgeRight = true;
        }
        else
        {
            isEdgeRight = false;
        }

        return pos;
    }

    // Fixed object if intersection with other
    private Vector3 FixedPositionIntersect(Vector3 pos, out bool needFixedXPosition)
    {
        needFixedXPosition = false;

        // Check enemy player touch
        if (enemyPlayer)
        {
            // Check collision
            needFixedXPosition = GetBorderRect(pos).Overlaps(enemyPlayer.GetBorderRect());
        }

        return pos;
    }

    // Check attack animation finish
    public bool IsBusyAttackAnimation()
    {
        // Reads animator layer index 1 directly instead of the isBusyAttackAnimation field. It is
        // busy whenever that layer is in any state other than Empty.
        return !animator.GetCurrentAnimatorStateInfo(1).IsName("Empty");
    }

    // Control by buttons

    public void StartMoveLeft()
    {
        needMoveLeft = true;
    }

    public void StopMoveLeft()
    {
        needMoveLeft = false;
    }

    public void StartMoveRight()
    {
        needMoveRight = true;
    }

    public void StopMoveRight()
    {
        needMoveRight = false;
    }

    public void StartJump()
    {
        needJump = true;
    }

    public void EndJump()
    {
        needJump = false;
    }

    // Single jump (like a swipe on screen)
    protected void JumpOnce()
    {
        if (isGrounded)
        {
            Jump();
        }
    }

    // Continuous jump like press-and-hold button
    protected void Jump()
    {
        if (isBusyAttackAnimation)
        {
            return;
        }

        if (IsMoveFront())
        {
            SetStateAnimatorMove(StateAnimatorMove.JumpFront);
        }
        else
        {
            SetStateAnimatorMove(StateAnimatorMove.JumpBack);
        }

        gravityY = 24f;
        isGrounded = false;
    }

    /// <summary>
    /// Clears the busy flag and the current action, then updates the combo. A connecting
    /// StayHitHang raises the hang count and zeroes the leg count, wrapping from 3 to 0, and starts
    /// the 0.4 s reset timer; leg hits work the same way. Example: three connecting hang hits leave
    /// counts 1, 2, then 0. A miss or any other action resets both counts immediately.
    /// </summary>
    public void EndBusyAttackAnimation()
    {
        isBusyAttackAnimation = false;

        // Clear trigger attack
        SetStateAnimatorAttack(StateAnimatorAction.Unknown);

        // Fix: bug don`t reset animation trigger properly
        if (animator)
        {
            animator.SetBool("endTakeDamageJumpBool", false);
        }

        // Clear attack triggers
        if (attackTriggersController)
        {
            attackTriggersController.DisabledAll();
        }

        // Chek repeat hit
        if (isHitToEnemy)
        {
            // Hit to in hang
            if (lastStateAttack == StateAnimatorAction.StayHitHang)
            {
                countHittingLeg = 0;

                countHittingHang += 1;

                // Reset hit to all
                if (countHittingHang >= 3)
                {
                    countHittingHang = 0;
                }

                StartResetCountHittingToAll();
            }
            // Hit to in leg
            else if (lastStateAttack == StateAnimatorAction.StayHitLeg)
            {
                countHittingHang = 0;

                countHittingLeg += 1;

                // Reset hit to all
                if (countHittingLeg >= 3)
                {
                    countHittingLeg = 0;
                }

                StartResetCountHittingToAll();
            }
            // Not to hit in action animation
            else
            {
                ResetCountHittingToAll();
            }
        }
        else
        {
            ResetCountHittingToAll();
        }

        // Reset value for next attack
        isHitToEnemy = false;
    }

    public void StartSitDown()
    {
        needSitDown = true;
    }

    public void EndSitDown()
    {
        needSitDown = false;
    }

    /// <summary>
    /// Fires each move trigger only when the state changes, and not at all while busy. Setting
    /// Unknown elsewhere forces the next call to fire.
    /// </summary>
    public void SetStateAnimatorMove(StateAnimatorMove state)
    {
        if (isBusyAttackAnimation)
        {
            return;
        }

        if (currentStateMove == state)
        {
            return;
        }
        
        currentStateMove = state;

        switch (state)
        {
            case StateAnimatorMove.Stay: animator.SetTrigger("stay"); break;                                                
            case StateAnimatorMove.WalkFront: animator.SetTrigger("walkFront"); break;
            case StateAnimatorMove.WalkBack: animator.SetTrigger("walkBack"); break;
            case StateAnimatorMove.JumpFront: animator.SetTrigger("jumpFront"); break;
            case StateAnimatorMove.JumpBack: animator.SetTrigger("jumpBack"); break;
            case StateAnimatorMove.SitDown: animator.SetTrigger("sitDown"); break;
        }
    }

    /// <summary>
    /// Damage states bypass the same-state check so repeated hits replay the take-damage trigger.
    /// lastStateAttack keeps the last state other than Unknown. Every state other than Unknown,
    /// including blocks, stun and EndStun, marks the character busy.
    /// </summary>
    public void SetStateAnimatorAttack(StateAnimatorAction state)
    {
        if (isDeactivated)
        {
            return;
        }

        bool isDamaged = IsDamagedState(state);

        if (currentStateAction == state && !isDamaged)
        {
            return;
        }

        currentStateAction = state;

        if (currentStateAction != StateAnimatorAction.Unknown)
        {
            lastStateAttack = currentStateAction;
        }

        // Clear triggers
        animator.ResetTrigger("endSitBlock");
        animator.ResetTrigger("endStayBlock");
        animator.ResetTrigger("endStun");

        if (currentStateAction != StateAnimatorAction.Unknown)
        {
            isBusyAttackAnimation = true;
        }

        switch (state)
        {                              
            case StateAnimatorAction.SitHitHang: animator.SetTrigger("sitHitHang"); break;
            case StateAnimatorAction.SitHitLeg: animator.SetTrigger("sitHitLeg"); break;
            case StateAnimatorAction.StayHitHang: AttackStayHang(); break;
            case StateAnimatorAction.StayHitLeg: AttackStayLeg(); break;
            case StateAnimatorAction.StayHitVertushka: animator.SetTrigger("stayHitVertushka"); break;
            // Clears the endAttackAnimation trigger that CheckGrounded sets on each grounded
            // frame, so it is not already pending when the jump attack starts.
            case StateAnimatorAction.JumpHitHang: animator.ResetTrigger("endAttackAnimation"); animator.SetTrigger("jumpHitHang"); break;
            case StateAnimatorAction.JumpHitLeg: animator.ResetTrigger("endAttackAnimation"); animator.SetTrigger("jumpHitLeg"); break;

            case StateAnimatorAction.SitBlock: animator.SetTrigger("sitBlock"); break;
            case StateAnimatorAction.StayBlock: animator.SetTrigger("stayBlock"); break;

            case StateAnimatorAction.TakeDamageStay: animator.SetTrigger("takeDamageStay"); break;
            // CheckGrounded sets this bool back to true on landing.
            case StateAnimatorAction.TakeDamageJump: animator.SetBool("endTakeDamageJumpBool", false); animator.SetTrigger("takeDamageJump"); break;
            case StateAnimatorAction.TakeDamageJumpEnd: animator.SetTrigger("endTakeDamageJump"); break;
            case StateAnimatorAction.TakeDamagePondozhka: animator.SetTrigger("takeDamagePondozhka"); break;

            case StateAnimatorAction.SkillSpikes: animator.SetTrigger("skillSpikes"); break;
            case StateAnimatorAction.SkillLaser: animator.SetTrigger("skillLaser"); break;
            case StateAnimatorAction.SkillFrost: animator.SetTrigger("skillFreeze"); break;
            case StateAnimatorAction.SkillHook: animator.SetTrigger("skillHook"); break;
            case StateAnimatorAction.SkillHookEnd: animator.SetTrigger("skillHookEnd"); break;

            case StateAnimatorAction.FlyOnHook: animator.SetTrigger("flyOnHook"); break;

            case StateAnimatorAction.Stun: animator.SetTrigger("stun"); break;

            case StateAnimatorAction.EndHook: animator.SetTrigger("endHook"); break;
            case StateAnimatorAction.HookOnMe: animator.SetTrigger("hookOnMe"); break;

            case StateAnimatorAction.EndStun: animator.SetTrigger("endStun"); break;            
        }
    }

    /// <summary>
    /// Maps the held attack button to an action according to posture: sitting allows hits and
    /// block, grounded allows all moves and skills, and airborne allows only the two hits. Nothing
    /// happens while busy, so a held button fires again as soon as the previous action ends.
    /// </summary>
    private void CheckControlAttack()
    {
        // Attack
        if (currentStateAttack != StateAttack.None && !isBusyAttackAnimation)
        {
            // After sit down
            if (isSitDown)
            {
                if (currentStateAttack == StateAttack.HitHang)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SitHitHang);
                }
                else if (currentStateAttack == StateAttack.HitLeg)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SitHitLeg);
                }
                else if (currentStateAttack == StateAttack.Block)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SitBlock);
                }
            }
            // After stay
            else if (isGrounded)
            {
                if (currentStateAttack == StateAttack.HitHang)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.StayHitHang);
                }
                else if (currentStateAttack == StateAttack.HitLeg)
                {
                    // If vertushka
                    if (IsMove() && !IsMoveFront())
                    {
                        SetStateAnimatorAttack(StateAnimatorAction.StayHitVertushka);
                    }
                    // Else
                    else
                    {
                        SetStateAnimatorAttack(StateAnimatorAction.StayHitLeg);
                    }
                }
                else if (currentStateAttack == StateAttack.Block)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.StayBlock);
                }
                else if (currentStateAttack == StateAttack.SkillSpikes)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SkillSpikes);
                }
                else if (currentStateAttack == StateAttack.SkillLaser)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SkillLaser);
                }
                else if (currentStateAttack == StateAttack.SkillFreeze)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SkillFrost);
                }
                else if (currentStateAttack == StateAttack.SkillHook)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.SkillHook);
                }
                else if (currentStateAttack == StateAttack.Skill1 || currentStateAttack == StateAttack.Skill2)
                {
                    // Skill1 and Skill2 need a full anger bar. The bar is emptied before the skill
                    // is looked up, so it is spent even if no skill info is returned.
                    if (currentAngry >= maxAngry)
                    {
                        currentAngry = 0f;
                        RefreshUI();

                        SkillInfo skill = null;
                        if (currentStateAttack == StateAttack.Skill1)
                        {
                            skill = SkillsManager.instance.GetSkillInfo(SkillsManager.instance.skill1);
                        }
                        else if (currentStateAttack == StateAttack.Skill2)
                        {
                            skill = SkillsManager.instance.GetSkillInfo(SkillsManager.instance.skill2);
                        }

                        if (skill != null)
                        {
                            switch (skill.type)
                            {
                                case SkillType.Freeze: SetStateAnimatorAttack(StateAnimatorAction.SkillFrost);break;
                                case SkillType.Hook: SetStateAnimatorAttack(StateAnimatorAction.SkillHook); break;
                                case SkillType.Laser: SetStateAnimatorAttack(StateAnimatorAction.SkillLaser); break;
                                case SkillType.Spikes: SetStateAnimatorAttack(StateAnimatorAction.SkillSpikes); break;
                            }
                        }
                    }
                }
            }
            // After jump
            else
            {
                if (currentStateAttack == StateAttack.HitHang)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.JumpHitHang);
                }
                else if (currentStateAttack == StateAttack.HitLeg)
                {
                    SetStateAnimatorAttack(StateAnimatorAction.JumpHitLeg);
                }
            }            
        }
    }

    // Check control mover player
    protected void CheckControlMove()
    {
        if (!isControlEnabled)
        {
            return;
        }

        // Check state - jumping or not
        if (!isGrounded)
        {
            return;
        }

        // Has sit down
        if (needSitDown)
        {
            if (!isSitDown)
            {
                // Sitting is allowed only with no attack button held or with Block held.
                if (currentStateAttack == StateAttack.None || currentStateAttack == StateAttack.Block)
                {
                    isSitDown = true;
                    currentSpeed = 0;
                    SetStateAnimatorMove(StateAnimatorMove.SitDown);

                    // Fix bug block stay in sit down
                    if (currentStateAttack == StateAttack.Block)
                    {
                        EndBusyAttackAnimation();
                    }
                }
            }
        }
        // has stand-up
        else
        {
            if (isSitDown)
            {
                isSitDown = false;

                // While jump is held, the Stay trigger is skipped so only the jump trigger from
                // Jump below plays.
                if (!needJump)
                {
                    SetStateAnimatorMove(StateAnimatorMove.Stay);
                }

                // Fix bug block stay in will attack
                if (currentStateAttack == StateAttack.Block)
                {
                    EndBusyAttackAnimation();
                }
            }
            else
            {
                // Walking changes only with no attack button held and no action playing. Right
                // takes priority when both directions are held.
                if (currentStateAttack == StateAttack.None && !isBusyAttackAnimation)
                {
                    if (needMoveRight)
                    {
                        currentSpeed = moveSpeed;

                        if (!needJump)
                        {
                            SetStateAnimatorMove(StateAnimatorMove.WalkFront);
                        }
                    }
                    else if (needMoveLeft)
                    {
                        currentSpeed = -moveSpeed;

                        if (!needJump)
                        {
                            SetStateAnimatorMove(StateAnimatorMove.WalkBack);
                        }
                    }
                    else
                    {
                        currentSpeed = 0;

                        if (!needJump)
                        {
                            SetStateAnimatorMove(StateAnimatorMove.Stay);
                        }
                    }
                }
            }
        }

        if (needJump)
        {
            Jump();
        }
    }

    /// <summary>
    /// Treats a button as a one-frame press: it sets the attack, evaluates it immediately and
    /// clears it.
    /// </summary>
    protected void ControlButtonOnce(StateAttack type)
    {
        ControlButton(type);
        CheckControlAttack();
        ControlButton(StateAttack.None);
    }

    /// <summary>
    /// Held-button form. The attack stays selected until ControlButton(None) is called, and calls
    /// are ignored while control is disabled.
    /// </summary>
    public void ControlButton(StateAttack type)
    {
        if (!isControlEnabled)
        {
            return;
        }

        currentStateAttack = type;
    }

    /// <summary>
    /// Picks the end trigger by posture. SetStateAnimatorAttack clears both triggers when the next
    /// action starts.
    /// </summary>
    public void EndBlock()
    {
        Debug.Log("End block");
        if (isSitDown)
        {
            animator.SetTrigger("endSitBlock");
        }
        else
        {
            animator.SetTrigger("endStayBlock");
        }
    }

    /// <summary>
    /// Builds the collision rect from the two corner transforms, moved by the offset between pos
    /// and the current position, so a proposed position can be tested. Example: corners at (1,0)
    /// and (2,3) with pos 0.5 right of the transform gives x 1.5, y 0, width 1, height 3.
    /// </summary>
    public Rect GetBorderRect(Vector3 pos)
    {
        Rect borderRect = new Rect();

        Vector3 diffPos = pos - transform.position;

        // Border rect
        borderRect.x = Mathf.Min(borderLeftBottom.transform.position.x, borderRightTop.transform.position.x) + diffPos.x;
        borderRect.y = Mathf.Min(borderLeftBottom.transform.position.y, borderRightTop.transform.position.y) + diffPos.y;
        borderRect.width = Mathf.Abs(borderRightTop.transform.position.x - borderLeftBottom.transform.position.x);
        borderRect.height = Mathf.Abs(borderRightTop.transform.position.y - borderLeftBottom.transform.position.y);

        return borderRect;
    }

    public Rect GetBorderRect()
    {
        return GetBorderRect(transform.position);
    }

    // Function for find static value - damage

    public virtual float SetDamage(StateAnimatorAction typeHit, Vector3 position, int enemyCountHittingHang, int enemyCountHittingLeg)
    {
        float damage = parameters.GetDamage(typeHit, enemyCountHittingHang, enemyCountHittingLeg);

        currentSpeed = 0;

        // Unfreeze
        if (isFreezing)
        {
            UnFreeze();
        }

        // Check block
        bool hasBlock = true;

        // Default reaction for unblocked hits that no branch below overrides.
        StateAnimatorAction newStateAction = StateAnimatorAction.TakeDamageJump;

        if (hook)
        {
            if (!hook.GetIsFree())
            {
                hook.SetIsFree(true);
            }
        }

        // If skill spikes - not block
        if (typeHit == StateAnimatorAction.SkillSpikes)
        {
            hasBlock = false;
        }
        else if (typeHit == StateAnimatorAction.SkillFrost)
        {
            Freeze();
        }
        else if (typeHit == StateAnimatorAction.SkillHook)
        {

        }
        else if (typeHit == StateAnimatorAction.StayHitHang || typeHit == StateAnimatorAction.StayHitLeg)
        {
            // No block - damage must be calculate
            if (currentStateAttack != StateAttack.Block)
            {
                hasBlock = false;

                if (currentHealth <= 0)
                {
                    newStateAction = StateAnimatorAction.TakeDamageJump;
                }
                // Damage from two hits and has hits N
                else if (enemyCountHittingLeg == 2 || enemyCountHittingHang == 2)
                {
                    newStateAction = StateAnimatorAction.TakeDamageJump;
                }
                else
                {
                    newStateAction = StateAnimatorAction.TakeDamageStay;
                }
            }
        }
        else
        {
            if (currentStateAttack == StateAttack.Block)
            {
                // pondozhka hit under block - no block
                if (!isSitDown && typeHit == StateAnimatorAction.SitHitLeg)
                {
                    hasBlock = false;

                    newStateAction = StateAnimatorAction.TakeDamagePondozhka;
                }
            }
            // Not blocked
            else
            {
                hasBlock = false;

                // if player makes pondozhka
                if (!isSitDown && typeHit == StateAnimatorAction.SitHitLeg)
                {
                    newStateAction = StateAnimatorAction.TakeDamagePondozhka;
                }
            }
        }

        if (hasBlock)
        {
            animator.SetTrigger("blockDamage");

            forceImpulse = new Vector3(0.2f, 0f, 0f);
            speedFadingImpulse = 5f;

            // Added FX block
            GamePlayManager.instance.AddedFXBlock(spawnerBlockFX.position);

            damage *= parameters.GetBlockKoef();
        }
        else
        {
            // Added FX damage
            GamePlayManager.instance.AddedFXDamage(position);

            // EndStun re-enables control and cancels a pending stun end, so an unblocked hit
            // always ends a stun.
            EndStun();

            SetStateAnimatorAttack(newStateAction);

            // Clears vertical velocity so the reaction starts from rest. For TakeDamageJump the
            // upward part of the impulse then lifts the character.
            gravityY = 0f;

            if (newStateAction == StateAnimatorAction.TakeDamageStay)
            {
                forceImpulse = new Vector3(0.2f, 0f, 0f);
                speedFadingImpulse = 5f;
            }
            else if (newStateAction == StateAnimatorAction.TakeDamageJump)
            {
                forceImpulse = new Vector3(0.1f, 0.3f, 0f);
                speedFadingImpulse = 0.4f;
            }
        }

        // Captured before subtracting so the defeat handling below runs only on the hit that
        // crosses zero.
        bool wasAlive = currentHealth > 0;
        currentHealth -= damage;
        
        RefreshUI();

        if (currentHealth <= 0f)
        {
            // DisabledControl resets currentStateAction, and TakeDamageJump is a damage state, so
            // the trigger fires even if the same reaction was just set.
            DisabledControl();
            // Permanent fall
            SetStateAnimatorAttack(StateAnimatorAction.TakeDamageJump);
        }

        // Fix impulse position
        if (enemyPlayer)
        {
            // I don;t now why - but this work
            if (enemyPlayer.transform.position.x > transform.position.x)
            {
                forceImpulse = new Vector3(-forceImpulse.x, forceImpulse.y, forceImpulse.z);
            }
        }

        if (currentHealth <= 0 && wasAlive)
        {
            // On defeat, if another tournament opponent was queued this fighter is removed after 1
            // s. Otherwise the match ends. A fighter already down is not defeated again.
            bool hasAddedEnemy = GamePlayManager.instance.TryAddedNextTournamentEnemy(this);

            if (hasAddedEnemy)
            {
                Destroy(gameObject, 1f);
            }
            else
            {
                GamePlayManager.instance.ShowGameOver(this);
            }
        }

        return damage;
    }

    public StateAnimatorAction GetLastStateAttack()
    {
        return lastStateAttack;
    }

    // This function call if on UI change parameters
    public void RefreshUI()
    {
        if (userUI)
        {
            userUI.SetName(string.Empty);
            userUI.SetHeath(currentHealth, maxHealth);

            userUI.SetAngry(currentAngry / maxAngry);
        }
    }

    /// <summary>
    /// Facing is read from the sign of the x scale that LookLeft and LookRight set.
    /// </summary>
    public bool IsLookingRight()
    {
        return transform.localScale.x > 0;
    }

    /// <summary>
    /// Rotation and mirrored scale are set together, and IsLookingRight depends on the scale.
    /// </summary>
    public void LookLeft()
    {
        transform.eulerAngles = new Vector3(0, -90, 0);

        transform.localScale = new Vector3 (-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
    }

    public void LookRight()
    {
        transform.eulerAngles = new Vector3(0, 90, 0);

        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
    }

    private bool IsMove()
    {
        if (currentSpeed == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when the speed sign matches facing. For example, facing left with speed -5 returns
    /// true, and zero speed always returns false.
    /// </summary>
    private bool IsMoveFront()
    {
        // Right
        if (IsLookingRight() && currentSpeed > 0)
        {
            return true;
        }
        // Left
        else if (!IsLookingRight() && currentSpeed < 0)
        {
            return true;
        }

        return false;
    }

    // Fixed objects to IgnorCollider layer
    public void SetLayer(Transform tr, int value)
    {
        tr.gameObject.layer = value;

        foreach (Transform child in tr)
        {
            SetLayer(child, value);
        }

        if (attackTriggersController == null)
        {
            attackTriggersController = GetComponent<AttackTriggersController>();
        }

        attackTriggersController.SetLayer(value);
    }

    /// <summary>
    /// Disables every BasePlayerController on this object, including this one.
    /// </summary>
    public void DisabledControlScripts()
    {
        var allScripts = GetComponents<BasePlayerController>();

        foreach (BasePlayerController script in allScripts)
        {
            script.enabled = false;
        }
    }

    // Added smoke effect
    public void FXSmokeGround()
    {
        GamePlayManager.instance.AddedFXGroundSmoke(transform.position);
    }

    /// <summary>
    /// Reads the action state, not the held button, and logs on every call.
    /// </summary>
    public bool IsBlocked()
    {
        Debug.Log ("IsBlocked currentStateAction = " + currentStateAction);
        return (currentStateAction == StateAnimatorAction.SitBlock || currentStateAction == StateAnimatorAction.StayBlock);
    }

    public bool IsDamaged()
    {                        
        return IsDamagedState(currentStateAction);
    }

    public bool IsDamagedState(StateAnimatorAction state)
    {
        return (state == StateAnimatorAction.TakeDamageJump || state == StateAnimatorAction.TakeDamageStay || state == StateAnimatorAction.TakeDamageJumpEnd || state == StateAnimatorAction.TakeDamagePondozhka);
    }

    /// <summary>
    /// Stops all control, turns off the attack triggers and clears move and sit requests.
    /// isDeactivated then stops input and further action changes, while the animator is told the
    /// fighter is dead.
    /// </summary>
    public void Deactivate(bool needShowFinishAnimation)
    {
        DisabledControl();

        attackTriggersController.enabled = false;

        StopMoveLeft();
        StopMoveRight();

        EndSitDown();

        isDeactivated = true;

        animator.SetBool("isDead", true);

        if (needShowFinishAnimation)
        {
            animator.SetTrigger("finishMatch");
        }
    }

    /// <summary>
    /// The combo count selects the trigger. The counts wrap to 0 at 3, so they stay within the
    /// three cases. Cancelling the pending reset keeps the combo step while this attack plays.
    /// </summary>
    private void AttackStayHang()
    {
        if (countHittingHang == 0)
        {
            animator.SetTrigger("StayHitHang1");
        }
        else if (countHittingHang == 1)
        {
            animator.SetTrigger("StayHitHang2");
        }
        else if (countHittingHang == 2)
        {
            animator.SetTrigger("StayHitHang3");
        }

        CancelResetCountHittingToAll();
    }

    private void AttackStayLeg()
    {
        if (countHittingLeg == 0)
        {
            animator.SetTrigger("StayHitLeg1");
        }
        else if (countHittingLeg == 1)
        {
            animator.SetTrigger("StayHitLeg2");
        }
        else if (countHittingLeg == 2)
        {
            animator.SetTrigger("StayHitLeg3");
        }

        CancelResetCountHittingToAll();
    }

    // Added hit animation
    public void HitToEnemy(float damage)
    {
        isHitToEnemy = true;

        currentAngry = Mathf.Min(currentAngry + damage / 5f, maxAngry);
        RefreshUI();

        Debug.Log("HitToEnemy currentAngry = " + currentAngry);

        // Hit to in hang
        if (lastStateAttack == StateAnimatorAction.StayHitHang && countHittingHang < 2)
        {
            EndBusyAttackAnimation();
        }
        // Hit to in leg
        else if (lastStateAttack == StateAnimatorAction.StayHitLeg && countHittingLeg < 2)
        {
            EndBusyAttackAnimation();
        }
    }

    // Reset hit after some time - wait third hit attack
    private void StartResetCountHittingToAll()
    {
        CancelInvoke("ResetCountHittingToAll");
        Invoke("ResetCountHittingToAll", 0.4f);
    }

    private void CancelResetCountHittingToAll()
    {
        CancelInvoke("ResetCountHittingToAll");
    }

    private void ResetCountHittingToAll()
    {
        countHittingHang = 0;
        countHittingLeg = 0;
    }

    /// <summary>
    /// Spikes appear under the enemy at ground height 0, and nothing happens without an enemy.
    /// </summary>
    public void AddedSpikes()
    {
        if (enemyPlayer)
        {
            GamePlayManager.instance.AddedSpikes(new Vector3(enemyPlayer.transform.position.x, 0f, 0f), this);
        }
    }

    public void AddedLaser()
    {
        GamePlayManager.instance.AddedLaser(spawnerBlockFX.transform.position, this);
    }

    /// <summary>
    /// Placed at this character's x at height 0, with the enemy passed as the target.
    /// </summary>
    public void AddedFreeze()
    {
        GamePlayManager.instance.AddedFreeze(new Vector3(transform.position.x, 0f, 0f), this, enemyPlayer);
    }

    /// <summary>
    /// Freezes for 4 seconds. With the animator disabled the pose holds, and with Update skipped
    /// there is no gravity, so an airborne character stays in the air. Calling it again restarts
    /// the timer, and the effect object is destroyed after the same time.
    /// </summary>
    public void Freeze()
    {
        float freezeTime = 4f;

        if (GamePlayManager.instance.skillFreezePrefab2)
        {
            GameObject fx = GameObject.Instantiate(GamePlayManager.instance.skillFreezePrefab2, transform.position, Quaternion.identity);
            Destroy(fx, freezeTime);
        }

        isFreezing = true;

        animator.enabled = false;

        CancelInvoke("UnFreeze");
        Invoke("UnFreeze", freezeTime);

        attackTriggersController.DisabledAll();
    }

    // Before this you need to call the Freeze function
    public void UnFreeze()
    {
        CancelInvoke("UnFreeze");

        isFreezing = false;

        animator.enabled = true;
    }

    /// <summary>
    /// Stores the hook so CheckHook can end the skill when it reports free.
    /// </summary>
    public void AddedHook()
    {
        hook = GamePlayManager.instance.AddedHook(spawnerBlockRightFX.transform.position, this);
    }

    /// <summary>
    /// Clears a leftover end trigger before starting the flight. Control is then disabled, which
    /// also resets the action state to Unknown while the busy flag stays set.
    /// </summary>
    public void FlyOnHook()
    {
        animator.ResetTrigger("endFlyOnHook");

        SetStateAnimatorAttack(StateAnimatorAction.FlyOnHook);

        DisabledControl();
    }

    private void EnabledControl()
    {
        isControlEnabled = true;
    }

    /// <summary>
    /// Resetting the move and action states lets the next triggers fire even if the states repeat.
    /// It does not clear isBusyAttackAnimation.
    /// </summary>
    private void DisabledControl()
    {
        isControlEnabled = false;
        currentSpeed = 0;
        currentStateMove = StateAnimatorMove.Unknown;
        currentStateAttack = StateAttack.None;
        currentStateAction = StateAnimatorAction.Unknown;
        lastStateAttack = StateAnimatorAction.Unknown;
    }

    /// <summary>
    /// Ends by itself after 3 seconds unless EndStun runs earlier.
    /// </summary>
    public void Stun()
    {
        SetStateAnimatorAttack(StateAnimatorAction.Stun);

        CancelInvoke("EndStun");
        Invoke("EndStun", 3f);
    }

    /// <summary>
    /// Re-enables control, plays the end-of-stun trigger (which marks the character busy) and
    /// cancels any pending timed call.
    /// </summary>
    public void EndStun()
    {
        EnabledControl();

        SetStateAnimatorAttack(StateAnimatorAction.EndStun);

        CancelInvoke("EndStun");
    }

    /// <summary>
    /// One of the two paths, with EndStun, that re-enables control.
    /// </summary>
    public void EndHook()
    {
        SetStateAnimatorAttack(StateAnimatorAction.EndHook);
        EnabledControl();
    }

    public void HookOnMe()
    {
        SetStateAnimatorAttack(StateAnimatorAction.HookOnMe);        
    }

    public bool IsFullHealth()
    {
        return currentHealth >= maxHealth;
    }

    #endregion
}
