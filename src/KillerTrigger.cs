/*
 * Damages characters whose collider enters this trigger on a layer in triggerMask. A killer
 * trigger deals 999999999 damage; otherwise it deals 40 and pushes the touched body upward with a
 * force of 1500.
 */
using UnityEngine;

public class KillerTrigger : MonoBehaviour
{
    [SerializeField]
    LayerMask triggerMask;
    [SerializeField]
    bool killer = true;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Tests the collider's layer bit; for example, layer 8 checks mask bit 256.
        if((triggerMask.value & (1 << collision.gameObject.layer)) != 0)
        {
            if (killer)
            {
                collision.transform.root.gameObject.GetComponent<CharacterParams>().Damage(999999999);
            }
            else
            {
                collision.transform.root.gameObject.GetComponent<CharacterParams>().Damage(40);
                Rigidbody2D rb = collision.gameObject.GetComponent<Rigidbody2D>();
                if(rb != null)
                {
                    rb.AddForce(Vector2.up * 1500);
                }
            }
        }
    }
}
