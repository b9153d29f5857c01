/*
 * Wires a fighter's body and attack hit boxes to their player and switches attack boxes on and off
 * by type. InitTriggers gives every trigger the player, copies the root's layer, enlarges each
 * collider by half and turns attack boxes off. Animation events then call the Enabled and Disabled
 * methods by name to open and close one hit box for a strike. SetLayer moves every trigger to
 * another layer.
 */
using UnityEngine;

public class AttackTriggersController : MonoBehaviour
{
    public TriggerBody[] triggersBody;
    public TriggerAttack[] triggersAttack;

    private void Start()
    {

    }

    /// <summary>
    /// Run once per fighter: the size change multiplies, so a second run would grow colliders to
    /// 2.25 times their size.
    /// </summary>
    public void InitTriggers(BasePlayerController player)
    {
        foreach(TriggerBody triggerBody in triggersBody)
        {
            triggerBody.player = player;
            triggerBody.gameObject.layer = gameObject.layer;
            // With a factor of 1.5, the fighter's 1.2 by 3 body box becomes 1.8 by 4.5.
            IncreaseCollider(triggerBody.transform, 1.5f);
        }
        foreach(TriggerAttack trigger in triggersAttack)
        {
            trigger.player = player;
            trigger.gameObject.layer = gameObject.layer;
            // Attack boxes start inactive, so they only hit while an animation event has them
            // switched on; a .6 by .4 box grows to .9 by .6.
            trigger.gameObject.SetActive(false);
            IncreaseCollider(trigger.transform, 1.5f);
        }
    }

    /// <summary>
    /// Scales a box's size and a circle's radius; an object with neither is left unchanged.
    /// </summary>
    private void IncreaseCollider(Transform go, float koef)
    {
        BoxCollider2D boxCollider = go.GetComponent<BoxCollider2D>();
        if(boxCollider)
        {
            boxCollider.size = koef * boxCollider.size;
        }
        CircleCollider2D circleCollider = go.GetComponent<CircleCollider2D>();
        if (circleCollider)
        {
            circleCollider.radius = koef * circleCollider.radius;
        }
    }

    public void EnabledLeftLeg()
    {
        EnabledTriggerAttack(TriggerAttackType.LeftLeg, true);
    }
    public void DisabledLeftLeg()
    {
        EnabledTriggerAttack(TriggerAttackType.LeftLeg, false);
    }
    public void EnabledRightLeg()
    {
        EnabledTriggerAttack(TriggerAttackType.RightLeg, true);
    }
    public void DisabledRightLeg()
    {
        EnabledTriggerAttack(TriggerAttackType.RightLeg, false);
    }
    public void EnabledLeftHang()
    {
        EnabledTriggerAttack(TriggerAttackType.LeftHang, true);
    }
    public void DisabledLeftHang()
    {
        EnabledTriggerAttack(TriggerAttackType.LeftHang, false);
    }
    public void EnabledRightHang()
    {
        EnabledTriggerAttack(TriggerAttackType.RightHang, true);
    }
    public void DisabledRightHang()
    {
        EnabledTriggerAttack(TriggerAttackType.RightHang, false);
    }
    /// <summary>
    /// All matches every attack trigger regardless of its own type.
    /// </summary>
    public void DisabledAll()
    {
        EnabledTriggerAttack(TriggerAttackType.All, false);
    }

    /// <summary>
    /// Toggles every trigger of the type and passes the opposite flag to SetIsUsed: switching on
    /// passes false, switching off passes true.
    /// </summary>
    private void EnabledTriggerAttack(TriggerAttackType type, bool enabled)
    {
        foreach (TriggerAttack trigger in triggersAttack)
        {
            if (trigger.type == type || type == TriggerAttackType.All)
            {
                trigger.gameObject.SetActive(enabled);
                trigger.SetIsUsed(!enabled);
            }
        }
    }

    /// <summary>
    /// Only the triggers change layer; the controller's own object keeps its layer.
    /// </summary>
    public void SetLayer(int value)
    {
        foreach (TriggerBody triggerBody in triggersBody)
        {
            triggerBody.gameObject.layer = value;
        }
        foreach (TriggerAttack trigger in triggersAttack)
        {
            trigger.gameObject.layer = value;
        }
    }
}
