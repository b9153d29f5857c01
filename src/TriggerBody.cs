using UnityEngine;

/// <summary>
/// Hurt zone on a fighter that passes incoming damage to its player. It returns 0 and logs when no
/// player is set.
/// </summary>
public class TriggerBody : MonoBehaviour
{
    [HideInInspector]
    public BasePlayerController player;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Forces the x rotation to zero every frame and keeps y and z.
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, transform.eulerAngles.z);
    }
    public float SetDamage(StateAnimatorAction typeHit, Vector3 position, int enemyCountHittingHang, int enemyCountHittingLeg)
    {
        if (player)
        {
            return player.SetDamage(typeHit, position, enemyCountHittingHang, enemyCountHittingLeg);
        }
        Debug.Log("TriggerBody PLAYER = NULL");
        return 0f;
    }
}
