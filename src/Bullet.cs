/*
 * Decides what a pooled bullet does on its first collision: it damages a character on one of the
 * damagedLayers or makes sparks on other surfaces. After either case it always returns itself to
 * the pool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Layers counted as hittable characters; any other layer gets sparks.
    /// </summary>
    public LayerMask damagedLayers;

    /// <summary>
    /// Every collision ends the bullet, so it never bounces or hits twice.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //Sparkss?:
        if ((1 << collision.gameObject.layer & damagedLayers) == 0)
        {
            // Sparks appear only when the global effects setting is on.
            if (GameSettings.Instance.effects) //If there is effects:
            {
                GameObject sparks = PoolManager.SpawnObject(Resources.Load("Effects/Sparks") as GameObject);
                // Placed half a normal length away from the contact point, along the surface
                // normal.
                sparks.transform.position = collision.contacts[0].point + (collision.contacts[0].normal / 2); //Get collision position
                // Turned in the screen plane, with the surface normal as up.
                sparks.transform.rotation = Quaternion.LookRotation(Vector3.forward, collision.contacts[0].normal); //Get collision rotation
            }
        }
        else
        {
            //Damage!
            collision.gameObject.transform.root.GetComponent<CharacterParams>().Damage(25);
        }

        // Released in both cases, so the bullet can be used again in the next Shoot.
        PoolManager.ReleaseObject(gameObject); //Vanish bullet
    }
}
