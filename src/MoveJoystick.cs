/*
 * Turns keyboard keys and touch drags into calls on the userPlayer and enemyPlayer that
 * GamePlayManager holds. Update polls keys each frame: a key-down starts an action and the
 * matching key-up ends it. W/A/S/D and I/O/P drive userPlayer, the arrow keys move enemyPlayer,
 * keys 1 to 4 trigger skills and Space toggles the time scale. The touch callbacks inherited from
 * BaseJoystick store the drag axis and map its direction to jump, left, crouch or right; lifting
 * the finger releases all of them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveJoystick : BaseJoystick
{
    /// <summary>
    /// Holds the last axis passed to TouchMoved and is reset to zero when the touch ends.
    /// </summary>
    private Vector2 axisMove = Vector2.zero;

    public MoveJoystick()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        // Movement keys hold their action only between press and release; for example, D starts
        // moving right on press and stops it on release.
        if (Input.GetKeyDown(KeyCode.D))
        {
            GamePlayManager.instance.userPlayer.StartMoveRight();
        }else if (Input.GetKeyUp(KeyCode.D))
        {
            GamePlayManager.instance.userPlayer.StopMoveRight();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            GamePlayManager.instance.userPlayer.StartMoveLeft();
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            GamePlayManager.instance.userPlayer.StopMoveLeft();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            GamePlayManager.instance.userPlayer.StartJump();
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            GamePlayManager.instance.userPlayer.EndJump();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            GamePlayManager.instance.userPlayer.StartSitDown();
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            GamePlayManager.instance.userPlayer.EndSitDown();
        }

        // Attack keys send their attack state on press and StateAttack.None on release.
        if (Input.GetKeyDown(KeyCode.I))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.HitHang);
        }
        else if (Input.GetKeyUp(KeyCode.I))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }


        if (Input.GetKeyDown(KeyCode.O))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.HitLeg);
        }
        else if (Input.GetKeyUp(KeyCode.O))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }


        if (Input.GetKeyDown(KeyCode.P))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.Block);
        }
        else if (Input.GetKeyUp(KeyCode.P))
        {
            GamePlayManager.instance.userPlayer.EndBlock();
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }



        // The arrow keys drive enemyPlayer directly, covering moving, jumping and crouching but
        // not attacks.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            GamePlayManager.instance.enemyPlayer.StartMoveRight();
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            GamePlayManager.instance.enemyPlayer.StopMoveRight();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            GamePlayManager.instance.enemyPlayer.StartMoveLeft();
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            GamePlayManager.instance.enemyPlayer.StopMoveLeft();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            GamePlayManager.instance.enemyPlayer.StartJump();
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            GamePlayManager.instance.enemyPlayer.EndJump();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            GamePlayManager.instance.enemyPlayer.StartSitDown();
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            GamePlayManager.instance.enemyPlayer.EndSitDown();
        }

        // Skill keys are polled after the movement and attack keys in the same frame.
        CheckSkillsControl();

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Only an exact scale of 1 pauses. Any other scale, for example 0.5, is set to 1
            // rather than to 0.
            if (Time.timeScale == 1f)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }
    }
    /// <summary>
    /// A new touch is passed to the inherited OnDrag handler, the same path a drag takes.
    /// </summary>
    public override void TouchBegan(PointerEventData data)
    {
        OnDrag(data);
    }

    public override void TouchMoved(PointerEventData data, Vector2 axis)
    {
        axisMove = axis;
        CheckControl(axisMove);
    }
    /// <summary>
    /// Lifting the finger clears every held direction, including the jump, and zeroes the stored
    /// axis.
    /// </summary>
    public override void TouchEnded(PointerEventData data, Vector3 pos)
    {
        axisMove = Vector2.zero;
        GamePlayManager.instance.userPlayer.StopMoveLeft();
        GamePlayManager.instance.userPlayer.StopMoveRight();
        GamePlayManager.instance.userPlayer.EndSitDown();
        GamePlayManager.instance.userPlayer.EndJump();
    }

    /// <summary>
    /// Maps a drag axis to one of four 90-degree sectors centred on up, left, down and right.
    /// </summary>
    private void CheckControl(Vector2 axis)
    {
        // This is the dead zone: a magnitude below 0.4 releases crouching and horizontal movement
        // but leaves a held jump active.
        if (axis.magnitude < 0.4f)
        {
            GamePlayManager.instance.userPlayer.EndSitDown();
            GamePlayManager.instance.userPlayer.StopMoveLeft();
            GamePlayManager.instance.userPlayer.StopMoveRight();
        }
        else
        {
            // Atan2 gives -180..180 degrees, and adding 360 to negative values brings the angle
            // into 0..360. For example, axis (0.5, -0.5) gives -45, then 315; the down sector's
            // upper bound is exclusive, so this lands in the right sector.
            float angle = Mathf.Atan2(axis.y, axis.x) * Mathf.Rad2Deg;
            if (angle < 0f)
            {
                angle += 360f;
            }
            // The up sector only ends crouching and starts the jump, so any horizontal movement
            // keeps running.
            if ((angle >= 45f) && (angle < 135))
            {
                GamePlayManager.instance.userPlayer.EndSitDown();
                GamePlayManager.instance.userPlayer.StartJump();
            }
            else if ((angle >= 135f) && (angle < 225f))
            {
                GamePlayManager.instance.userPlayer.EndSitDown();
                GamePlayManager.instance.userPlayer.EndJump();
                GamePlayManager.instance.userPlayer.StartMoveLeft();
            }
            else if ((angle >= 225f) && (angle < 315f))
            {
                GamePlayManager.instance.userPlayer.EndJump();
                GamePlayManager.instance.userPlayer.StartSitDown();
            }
            else
            {
                GamePlayManager.instance.userPlayer.EndJump();
                GamePlayManager.instance.userPlayer.EndSitDown();
                GamePlayManager.instance.userPlayer.StartMoveRight();
            }
        }
    }

    private void CheckSkillsControl()
    {
        // Keys 1 to 4 send SkillSpikes, SkillLaser, SkillFreeze and SkillHook on press, and each
        // release sends StateAttack.None.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.SkillSpikes);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.SkillLaser);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.SkillFreeze);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.SkillHook);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            GamePlayManager.instance.userPlayer.ControlButton(StateAttack.None);
        }
    }
}
