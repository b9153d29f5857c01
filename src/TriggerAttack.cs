/*
 * Attack hitbox that acts only on its first 2D trigger contact. Unless its owning player is
 * damaged, it hooks or damages the player of the touched TriggerBody, then switches itself off.
 * Spikes, Laser, Frost and Hook triggers only disable the component, while other types deactivate
 * the whole object.
 */
using UnityEngine;

public class TriggerAttack : MonoBehaviour
{
    [HideInInspector]
    public BasePlayerController player;
    public TriggerAttackType type;
    /// <summary>
    /// Set on first contact; SetIsUsed(false) re-arms the trigger.
    /// </summary>
    private bool isUsed = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void SetIsUsed(bool value)
    {
        isUsed = value;
    }
    // Update is called once per frame
    void Update()
    {
        // Zeroes the X rotation every frame and keeps Y and Z.
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, transform.eulerAngles.z);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (isUsed)
        {
            return;
        }
        // Marked used even if nothing is hit, so a miss still uses up the trigger.
        isUsed = true;
        
        TriggerBody triggerBody = collision.GetComponent<TriggerBody>();
        // player must be assigned before any contact, because it is read here for every collision.
        if (!player.IsDamaged())
        {
            if (triggerBody)
            {
                Hook hook = GetComponent<Hook>();
                if (hook)
                {
                    // A blocking target gets HitOnBlock, not Hit and FlyOnHook.
                    if (triggerBody.player.IsBlocked())
                    {
                        hook.HitOnBlock();
                    }
                    else
                    {
                        hook.Hit(triggerBody.player);
                        triggerBody.player.FlyOnHook();
                    }
                    enabled = false;
                }
                else
                {
                    float resultDamage = triggerBody.SetDamage(player.GetLastStateAttack(), collision.transform.position, player.countHittingHang, player.countHittingLeg);
                    player.HitToEnemy(resultDamage);
                }
            }
        }

        if ((type == TriggerAttackType.Spikes) ||
            (type == TriggerAttackType.Laser) ||
            (type == TriggerAttackType.Frost) ||
            (type == TriggerAttackType.Hook))
        {
            enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
