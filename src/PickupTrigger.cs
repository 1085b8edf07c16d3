/*
 * Forwards character contact with a weapon's pickup zone to Weapon.OnTrigger. Objects outside the
 * mask and dead characters are ignored.
 */
using UnityEngine;

public class PickupTrigger : MonoBehaviour
{

    [SerializeField]
    private LayerMask triggerMask;
    [SerializeField]
    private Weapon weapon;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Tests the object's layer bit: layer 8 gives 256, which must also be set in triggerMask.
        if((1 << collision.gameObject.layer & triggerMask) != 0) //Only for characters
        {
            CharacterParams param = collision.gameObject.transform.root.GetComponent<CharacterParams>();
            // An object with no CharacterParams on its root still passes through to OnTrigger.
            if (param != null)
            {
                if (param.isDeath) return;
            }

            // Passes the collider's object, not its root; the weapon finds the root itself.
            weapon.OnTrigger(collision.gameObject); //Put weapon to player
        }
    }
}
