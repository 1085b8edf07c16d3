/*
 * Disables physics contacts between this object's collider and col.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
    public Collider2D col;

    private void Awake()
    {
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), col);
    }
}
