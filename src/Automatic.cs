/*
 * Automatic weapon that fires pooled bullets at a fixed rate while it is held. A FixedUpdate timer
 * first delays pickup and then fires Shoot whenever the rate interval has passed and allowShoot is
 * set. OnTrigger, reached through PickupTrigger, attaches the gun to a character's upper right
 * hand and registers it in that character's CharacterWeapons. DropWeapon reverses this and throws
 * the gun. Shoot needs parentRb, which is assigned only on pickup, and allowShoot is true only
 * between pickup and drop.
 */
using UnityEngine;

public class Automatic : Weapon
{
    //Shooting Variables:
    public int bullets = 0; //Bullets
    /// <summary>
    /// Seconds between shots, measured in unscaled fixed time.
    /// </summary>
    public float shootingSpeed; //Shooting speed
    /// <summary>
    /// Strength of the push given to the holding hand on every shot.
    /// </summary>
    public float recoil; //Reducing to spread
    /// <summary>
    /// Force applied to each bullet when it is fired.
    /// </summary>
    public float bulletSpeed; //Bullet spawning speed
    public Transform shootingPos;
    [SerializeField]
    private ParticleSystem shootEffect;
    /// <summary>
    /// Time since the last shot; it keeps growing while the gun is not held, so the first shot
    /// after pickup fires on the next physics step.
    /// </summary>
    float timerToShoot = 0;
    /// <summary>
    /// Unscaled time spent waiting while pickup is disabled.
    /// </summary>
    float timerToPickUp = 0;
    /// <summary>
    /// Hand body that receives the recoil; set in OnTrigger.
    /// </summary>
    Rigidbody2D parentRb; //Hand Body

    private void FixedUpdate()
    {
        if (!allowPickUp)
        {
            timerToPickUp += Time.fixedUnscaledDeltaTime;
            // Pickup turns on after more than two unscaled seconds, even when time is paused.
            if (timerToPickUp > 2) //If game start
            {
                pickUpTrigger.SetActive(true);
                allowPickUp = true;
            }
        }

        // Example: with shootingSpeed 0.1 and a 0.02 s step, a shot fires about every fifth
        // physics step.
        timerToShoot += Time.fixedUnscaledDeltaTime;
        if (timerToShoot >= shootingSpeed)
        {
            if (allowShoot)
            {
                // The timer is reset to 0, and any overshoot is dropped, so the real interval can
                // be up to one step longer than shootingSpeed.
                timerToShoot = 0;
                Shoot();
            }
        }
    }

    /// <summary>
    /// Spawns a bullet at shootingPos, pushes it in the gun's facing direction, pushes the hand
    /// back and turns the bullet.
    /// </summary>
    public void Shoot()
    {
        //play Particles
        if (shootEffect != null)
        {
            shootEffect.Play();
        }

        //Spawn bullet:
        GameObject bullet = PoolManager.SpawnObject(Resources.Load("Weapons/Bullet") as GameObject);
        bullet.transform.position = shootingPos.position;
        //Create bullet body:
        Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
        // Stops the new bullet from hitting the gun's own collider at the muzzle.
        Physics2D.IgnoreCollision(rb.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        //Force:
        // A positive x scale means the gun faces right, so the force goes along transform.right; a
        // negative scale sends it the other way. The recoil goes against it and the bullet turns
        // along it.
        Vector3 diff = transform.localScale.x > 0 ? transform.right : -transform.right; //Bullet rotation
        rb.AddForce(diff * bulletSpeed);

        //Recoil:
        parentRb.AddForce((-diff + Vector3.up) * recoil); //Add hand force

        // Atan2 returns radians and Rad2Deg converts them, giving a rotation around the screen
        // axis.
        float rotZ = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        rb.transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
    }

    public override void OnTrigger(GameObject player)
    {
        base.OnTrigger(player);

        // Only a gun that is free and past its pickup delay can be taken.
        if (!used && allowPickUp)
        {
            // A character can hold only one weapon, so a character that already has one is
            // skipped.
            if (player.transform.root.GetComponent<CharacterWeapons>().usedWeapon) return;

            owner = player; //Write player info!
            CharacterParts parts = owner.transform.root.GetComponent<CharacterParts>(); //Get parts
            CharacterWeapons characterWeapons = owner.transform.root.GetComponent<CharacterWeapons>(); //Get weapons system

            transform.position = parts.rightHandUpper.transform.position; //Set weapon position
            transform.rotation = parts.rightHandUpper.transform.rotation; //Set weapon rotation
            // Turns the gun 90 degrees from the hand's direction.
            transform.rotation *= Quaternion.Euler(0f, 0f, -90f);

            // The world position is kept while parenting, but it is replaced by the offset on the
            // next line, so only the rotation carries over.
            transform.SetParent(parts.rightHandUpper.transform, true); //Set parent
            transform.localPosition = offset; //Offset
            // Kinematic, so the gun follows the hand instead of falling under physics.
            GetComponent<Rigidbody2D>().isKinematic = true; //Turn off physics
            // The upper right hand body that receives the recoil force in Shoot.
            parentRb = parts.rightHandUpper; //For reccils

            used = true;
            allowShoot = true;
            pickUpTrigger.SetActive(false);

            characterWeapons.weapon = this; //Set weapon on character
            characterWeapons.usedWeapon = true;
        }
    }

    /// <summary>
    /// Can also be run from the Inspector context menu for testing.
    /// </summary>
    [ContextMenu("Drop")]
    public override void DropWeapon()
    {
        //Set params and physics (if dropped):
        GetComponent<Rigidbody2D>().isKinematic = false;
        // Detached and returned to physics before being thrown upward with a spin.
        transform.SetParent(null);
        // Throws the gun upward.
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * 7000f);
        GetComponent<Rigidbody2D>().AddTorque(5000f); //Spin

        //Remove weapon from character
        CharacterWeapons characterWeapons = owner.transform.root.GetComponent<CharacterWeapons>();
        // Frees the owner's weapon slot, so the next OnTrigger check on this character passes.
        characterWeapons.weapon = null; //Free weapon
        characterWeapons.usedWeapon = false;

        // Pickup works again at once; the two-second delay applies only before the first pickup.
        allowPickUp = true;

        //Default settings:
        used = false;
        allowShoot = false;

        //Enable trigger:
        pickUpTrigger.SetActive(true);

        //Reset layer:
        gameObject.layer = LayerMask.NameToLayer("Weapon");
    }
}
