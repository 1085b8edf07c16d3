/*
 * Base class for weapons. It holds the state shared between pickup, shooting and dropping and has
 * empty virtual hooks. PickupTrigger calls OnTrigger, and subclasses such as Automatic override
 * OnTrigger and DropWeapon.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    //Our weapons:
    public enum WeaponType { Pistol, Stick, Katana, AK47, None, WaterGun, Wood, Pan}
    /// <summary>
    /// Local position applied after the weapon is attached to the hand.
    /// </summary>
    public Vector3 offset = Vector3.zero; //In hand offset.
    /// <summary>
    /// True while a character holds the weapon.
    /// </summary>
    public bool used = false; //Used?
    /// <summary>
    /// Allows the firing loop; Automatic sets it on pickup and clears it on drop.
    /// </summary>
    public bool allowShoot = false;

    public WeaponType weaponType = WeaponType.None;
    /// <summary>
    /// When false, Automatic turns it back on after its delay timer passes two seconds.
    /// </summary>
    public bool allowPickUp = true; //Player can take weapon

    //Let's find who:
    public GameObject pickUpTrigger; //Please drop it :C
    /// <summary>
    /// Character object that last picked the weapon up; DropWeapon reads its root.
    /// </summary>
    public GameObject owner; //Weapon owner = invoker

    /// <summary>
    /// Does nothing here; subclasses supply the pickup logic.
    /// </summary>
    public virtual void OnTrigger(GameObject player) //Pick Up weapon
    {
        
    }
    public virtual void DropWeapon()
    {
       
    }
}
