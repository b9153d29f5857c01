/*
 * Holds one fighter's health, its damage value for each attack type and a block factor, and maps
 * an animator action to the damage it deals. Awake resets every value to its default. GetDamage
 * picks a field by action type; for standing strikes it also steps through three values by the
 * attacker's combo count. Unknown actions and out-of-range counts give zero.
 */
using UnityEngine;

public class PlayerParameters : MonoBehaviour
{
    [HideInInspector]
    public float health = 1000f;
    [HideInInspector]
    public float damageStayHang1 = 50f;

    [HideInInspector]
    public float damageStayHang2 = 50f;
    [HideInInspector]
    public float damageStayHang3 = 50f;
    [HideInInspector]
    public float damageStayLeg1 = 50f;
    [HideInInspector]
    public float damageStayLeg2 = 50f;
    [HideInInspector]
    public float damageStayLeg3 = 50f;

    [HideInInspector]
    public float damageVertushka = 100f;
    [HideInInspector]
    public float damageJumpHang = 50f;
    [HideInInspector]
    public float damageJumpLeg = 50f;
    [HideInInspector]
    public float damageSitHang = 50f;
    [HideInInspector]
    public float damageSitLeg = 50f;

    [HideInInspector]
    public float damageSkillHook = 200f;
    [HideInInspector]
    public float damageSkillFreeeze = 200f;
    [HideInInspector]
    public float damageSkillLaser = 200f;
    [HideInInspector]
    public float damageSkillSpikes = 200f;
    [HideInInspector]
    public float blockDamageKoef = 0.1f;

    /// <summary>
    /// Awake overwrites every field with its default, so values serialized on the component in a
    /// scene or prefab do not survive.
    /// </summary>
    void Awake()
    {
        health = 1000f;
        damageStayHang1 = 50f;

        damageStayHang2 = 50f;
        damageStayHang3 = 50f;
        damageStayLeg1 = 50f;
        damageStayLeg2 = 50f;
        damageStayLeg3 = 50f;

        damageVertushka = 100f;
        damageJumpHang = 50f;
        damageJumpLeg = 50f;
        damageSitHang = 50f;
        damageSitLeg = 50f;

        damageSkillHook = 200f;
        damageSkillFreeeze = 200f;
        damageSkillLaser = 200f;
        damageSkillSpikes = 200f;
        blockDamageKoef = 0.1f;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public float GetDamage(StateAnimatorAction action, int enemyCountHittingHang, int enemyCountHittingLeg)
    {
        // Every lookup is logged together with both combo counts.
        Debug.Log("GetDamage action = " + action + "   enemyCountHittingHang = " + enemyCountHittingHang + "   enemyCountHittingLeg = " + enemyCountHittingLeg);
        switch (action)
        {
            case StateAnimatorAction.StayHitHang:
                // Counts 0, 1 and 2 pick the three values. Any other count, for example 3 or -1,
                // breaks out of the switch and ends at the final return of 0.
                if (enemyCountHittingHang == 0)
                {
                    return damageStayHang1;
                }
                else if (enemyCountHittingHang == 1)
                {
                    return damageStayHang2;
                } else if (enemyCountHittingHang == 2)
                {
                    return damageStayHang3;
                }
                break;
            case StateAnimatorAction.StayHitLeg:
                if (enemyCountHittingLeg == 0)
                {
                    return damageStayLeg1;
                }
                else if (enemyCountHittingLeg == 1)
                {
                    return damageStayLeg2;
                }
                else if (enemyCountHittingLeg == 2)
                {
                    return damageStayLeg3;
                }
                break;
            case StateAnimatorAction.SitHitHang:
                return damageSitHang;
            case StateAnimatorAction.SitHitLeg:
                return damageSitLeg;

            case StateAnimatorAction.JumpHitHang:
                return damageJumpHang;
            case StateAnimatorAction.JumpHitLeg:
                return damageJumpLeg;

            case StateAnimatorAction.StayHitVertushka:
                return damageVertushka;

            case StateAnimatorAction.SkillHook:
                return damageSkillHook;
            // The SkillFrost action reads the damageSkillFreeeze field.
            case StateAnimatorAction.SkillFrost:
                return damageSkillFreeeze;
            case StateAnimatorAction.SkillLaser:
                return damageSkillLaser;
            case StateAnimatorAction.SkillSpikes:
                return damageSkillSpikes;
        }
        // This is reached for actions that are not listed and for standing strikes with
        // out-of-range counts, giving zero damage.
        return 0;
    }

    public float GetBlockKoef()
    {
        // Returns the block factor unchanged; Awake sets it to 0.1.
        return blockDamageKoef;
    }
}
