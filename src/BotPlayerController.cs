/*
 * Drives a computer-controlled fighter by calling the same movement and attack methods of
 * BasePlayerController that input would call. Each frame Update reports the bot's position to
 * GamePlayManager. Unless the bot is deactivated, pausing or in an attack animation, it then runs
 * MovingLogic and AttackLogic. Movement alternates two timed phases kept in isRandomMoving and
 * isWaiting: a random move lasting 0.3 to 0.7 seconds, then a pause of 0.3 to 0.6 seconds, both
 * driven by Invoke. Attacks are chosen by horizontal distance to enemyPlayer and queued with a
 * short random delay, then picked at random among the strike variants.
 */
using UnityEngine;

public class BotPlayerController : BasePlayerController
{
    public bool needBotSitDown = false;
	public bool needBotBlock = false;
    /// <summary>
    /// Set from the start of a random move until EndRandomMoving runs; while set, MovingLogic
    /// starts no new move.
    /// </summary>
    private bool isRandomMoving = false;
    /// <summary>
    /// Set during the pause after a move; Update returns early while it is set, so the bot neither
    /// starts a move nor queues an attack.
    /// </summary>
    private bool isWaiting = false;

    

    public override void Start()
	{
        base.Start();
    }
	
	public override float SetDamage(StateAnimatorAction typeHit, Vector3 position, int enemyCountHittingHang, int enemyCountHittingLeg)
    {
        return base.SetDamage(typeHit, position, enemyCountHittingHang, enemyCountHittingLeg);
    }
    protected override void Update()
    {
        base.Update();

        // This runs before the early returns, so GamePlayManager receives the position every
        // frame, even while the bot is deactivated, pausing or attacking.
        GamePlayManager.instance.SetPosForNextEnemy(transform.localPosition);

        if (isDeactivated)
        {
            return;
        }

        if (isWaiting)
        {
            return;
        }

        if (IsBusyAttackAnimation())
        {
            return;
        }

        MovingLogic();

        AttackLogic();
    }
    private void AttackLogic()
    {
        // The near check comes first, so the overlap of the two distance bands goes to a standing
        // attack: with a gap of 2.2 both checks hold, but only StartAttack is queued.
        if (EnemyIsNear())
        {
            StartAttackWithDelay(Random.Range(0.05f, 0.2f), false);

        }
        else if (EnemyIsNearForJumpAttack())
        {
            StartAttackWithDelay(Random.Range(0.05f, 0.2f), true);
        }
    }
    private void StartRandomMoving()
    {
        Debug.Log("StartRandomMoving = " + Time.time);
        // Range(0, 3000) yields 0..2999: 0..1000 (1001 values) heads left, 1001..2000 heads right
        // and 2001..2999 stands still, so each outcome has roughly a third.
        int rnd = Random.Range(0, 3000);
        if (rnd <= 1000)
        {
            // At the left edge this branch walks right instead. EndSitDown comes first in every
            // walking case, so the bot stands up before it moves.
            if (isEdgeLeft)
            {
                EndSitDown();
                StartMoveRight();
            }
            else
            {
                EndSitDown();
                StartMoveLeft();
            }
        }
        else if (rnd <= 2000)
        {
            if (isEdgeRight)
            {
                EndSitDown();
                StartMoveLeft();
            }
            else
            {
                EndSitDown();
                StartMoveRight();
            }
        }
        else
        {
            StopMoveLeft();
            StopMoveRight();
            // When standing still, the bot has an even chance of crouching or standing for this
            // phase.
            if (Random.Range(0, 1000) < 500)
            {
                StartSitDown();
            }
            else
            {
                EndSitDown();
            }
        }
        isRandomMoving = true;
        // Cancelling first leaves a single pending EndRandomMoving, so the phase ends 0.3 to 0.7
        // seconds after this call.
        CancelInvoke("EndRandomMoving");
        Invoke("EndRandomMoving", Random.Range(0.3f, 0.7f));
    }
    private void MovingLogic()
    {
        // Only a grounded bot starts a new phase. In the air, the timer of the current phase still
        // runs out and leads into the pause.
        if ((!isRandomMoving) && (isGrounded))
        {
            StartRandomMoving();
        }
    }
    private void EndRandomMoving()
    {
        // The guard makes repeated calls do nothing. Horizontal movement stops here, but a crouch
        // chosen in StartRandomMoving stays through the pause.
        if (isRandomMoving)
        {
            CancelInvoke("EndRandomMoving");
            isRandomMoving = false;
            StopMoveLeft();
            StopMoveRight();
            Debug.Log("EndRandomMoving = " + Time.time);
            // This chains into the pause. The next move can start only after EndWaiting clears
            // isWaiting and a later Update reaches MovingLogic.
            StartWaiting();
        }
    }
    private void StartWaiting()
    {
        Debug.Log("StartWaiting = " + Time.time);
        isWaiting = true;
        CancelInvoke("EndWaiting");
        Invoke("EndWaiting", Random.Range(0.3f, 0.6f));
    }
    private void EndWaiting()
    {
        Debug.Log("EndWaiting = " + Time.time);
        isWaiting = false;
    }
    
    private void Moving()
    {
        if (IsLookingRight())
        {
            StartMoveRight();
        }
        else
        {
            StartMoveLeft();
        }
    }
    private bool EnemyIsAttack()
    {
        if (enemyPlayer)
        {
            return enemyPlayer.IsBusyAttackAnimation();
        }
        return false;
    }
    private bool EnemyIsNear()
    {
        if (enemyPlayer)
        {
            // Only the horizontal gap counts, and it must be strictly under 2.5 units; height
            // difference is ignored.
            if (Mathf.Abs(enemyPlayer.transform.position.x - transform.position.x) < 2.5f)
            {
                return true;
            }
        }
        return false;
    }
    private bool EnemyIsNearForJumpAttack()
    {
        if (enemyPlayer)
        {
            // True for horizontal gaps strictly between 2.0 and 5.5 units, for example 4.0.
            if ((Mathf.Abs(enemyPlayer.transform.position.x - transform.position.x) > 2.0f) &&
                (Mathf.Abs(enemyPlayer.transform.position.x - transform.position.x) < 5.5f))
            {
                return true;
            }
        }
        return false;
    }
    private void StartAttackWithDelay(float delay, bool isJumpAttack)
    {

        // A strike of the same kind already pending keeps its delay, so it fires even though this
        // runs every frame. At most one standing and one jump strike are ever queued.
        if (isJumpAttack)
        {
            if (!IsInvoking("StartAttackJump"))
            {
                Invoke("StartAttackJump", delay);
            }

        }
        else
        {
            if (!IsInvoking("StartAttack"))
            {
                Invoke("StartAttack", delay);
            }
        }
    }
    private void StartAttackJump()
    {
        // The choice between hang and leg jump strikes is an even split.
        int rnd = Random.Range(0, 1000);
        if (rnd < 500)
        {
            AttackJumpHang();
        }
        else
        {
            AttackJumpLeg();
        }
    }
    private void StartAttack()
    {
        // Values 0..999 fall into five bands of 200, so each of the five strikes has a 20% chance.
        int rnd = Random.Range(0, 1000);
        if (rnd < 200)
        {
            AttackStayHang();
        }
        else if(rnd < 400)
        {
            AttackStayLeg();
        }
        else if (rnd < 600)
        {
            AttackSitHang();
        }
        else if (rnd < 800)
        {
            AttackSitLeg();
        }
        else 
        {
            AttackVertushka();
        }
    }
    private void NeedEndBlock()
    {
        if (IsBlocked())
        {
            EndBlock();
        }
    }

    private void AttackStayHang()
    {
        // Every strike here stops horizontal movement and sets the posture, then calls
        // CheckControlMove before pressing the button.
        EndSitDown();
        StopMoveLeft();
        StopMoveRight();
        CheckControlMove();
        ControlButtonOnce(StateAttack.HitHang);
    }
    private void AttackStayLeg()
    {
        EndSitDown();
        StopMoveLeft();
        StopMoveRight();
        CheckControlMove();
        ControlButtonOnce(StateAttack.HitLeg);
    }
    
    
    private void AttackSitHang()
    {
        // The sit strikes follow the standing sequence but crouch first instead of standing up.
        StartSitDown();
        StopMoveLeft();
        StopMoveRight();
        CheckControlMove();
        ControlButtonOnce(StateAttack.HitHang);
    }
    private void AttackSitLeg()
    {
        StartSitDown();
        StopMoveLeft();
        StopMoveRight();
        CheckControlMove();
        ControlButtonOnce(StateAttack.HitLeg);
    }
    private void AttackVertushka()
    {
        EndSitDown();
        // The bot moves against its facing: when facing right it stops moving right and starts
        // moving left, then presses the leg button.
        if (IsLookingRight())
        {
            
            StopMoveRight();
            StartMoveLeft();
        }
        else
        {
            StopMoveLeft();
            StartMoveRight();
        }
        CheckControlMove();
        ControlButtonOnce(StateAttack.HitLeg);
    }
    private void AttackJumpHang()
    {
        // The bot moves toward its facing and jumps. AttackHang then presses the hang button 0.2
        // seconds after the jump call.
        if (IsLookingRight())
        {
            StopMoveLeft();
            StartMoveRight();
        }
        else
        {
            StopMoveRight();
            StartMoveLeft();
        }
        EndSitDown();
        CheckControlMove();
        JumpOnce();

        Invoke("AttackHang", 0.2f);
    }
    private void AttackJumpLeg()
    {
        if (IsLookingRight())
        {
            StopMoveLeft();
            StartMoveRight();
        }
        else
        {
            StopMoveRight();
            StartMoveLeft();
        }
        EndSitDown();
        CheckControlMove();
        JumpOnce();

        // This is the same sequence as AttackJumpHang, except that AttackLeg presses the leg
        // button 0.2 seconds after the jump.
        Invoke("AttackLeg", 0.2f);
    }
    private void AttackLeg()
    {
        ControlButtonOnce(StateAttack.HitLeg);
    }
    private void AttackHang()
    {
        ControlButtonOnce(StateAttack.HitHang);
    }
}
