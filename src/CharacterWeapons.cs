/*
 * Chooses what a character is after and pulls its arm toward it. Until usedWeapon is set,
 * GetTarget aims at a random unused object tagged Weapon. Once a weapon is in use, AI characters
 * pick a random living player and the human player locks onto the nearest one. While a weapon is
 * held, FixedUpdate swings the upper right arm toward the target and pushes the upper spine the
 * opposite way. The lists of players and weapons are found on first use and then cached, so
 * objects added later are never considered.
 */
using UnityEngine;

public class CharacterWeapons : MonoBehaviour
{
    private     CharacterParts          charParts;
    private     CharacterController     charController;

    public      bool                    usedWeapon;

    public      Weapon                  weapon;
    public      bool                    findWeapon;

    public      Transform               target;
    public      CharacterParams         targetParams;

    private     GameObject[]            players;
    private     GameObject[]            weapons;


    /// <summary>
    /// The weapon currently being sought. It is nulled when the random pick turns out to be already
    /// used.
    /// </summary>
    private     GameObject              weaponObj;

    void Start()
    {
        charParts       = GetComponent<CharacterParts>();
        charController  = GetComponent<CharacterController>();
    }

    public void FixedUpdate()
    {
        if(target != null)
        {
			if(weapon != null)
			{
				Vector3 dir = -(charParts.rightHandUpper.transform.position - target.transform.position).normalized;
				// The force is applied one unit below the arm along its up axis, so it turns the
				// arm as well as pulling it.
				charParts.rightHandUpper.AddForceAtPosition(dir * 250, charParts.rightHandUpper.transform.position - charParts.rightHandUpper.transform.up);
				// A slightly stronger opposite push on the upper spine counters the arm's pull.
				charParts.spineUpper.AddForce(-dir * 255);
			}

            // Clearing a dead target lets GetTarget choose again in the same step.
            if(targetParams != null && targetParams.isDeath)
                target = null;
        }

        GetTarget();
        
    }

    // Target on game characters
    private void GetTarget()
    {
        if(players == null)
        {
            players = GameObject.FindGameObjectsWithTag("Player");
        }
        if(weapons == null)
        {
            weapons = GameObject.FindGameObjectsWithTag("Weapon");
        }

        if(!usedWeapon)
        {
            if(weapons.Length > 0)
            {
                // A new random weapon is drawn when none is being sought or the last pick was
                // cleared. If the pick is already used, it is dropped and another draw happens
                // next step.
                if(!findWeapon || weaponObj == null)
                {
                    findWeapon = true;
                    weaponObj = weapons[Random.Range(0, weapons.Length)];

                    if(weaponObj.GetComponent<Weapon>().used)
                        weaponObj = null;
                }
                if(findWeapon)
                {
                    if(weaponObj != null)
                    {
                        target = weaponObj.transform;
                        // Returning early skips player targeting while a weapon is being sought.
                        return;
                    }
                }
            }
        }
        else if(findWeapon)
        {
            // Once a weapon is in use, the weapon target is dropped a single time.
            target = null;
            findWeapon = false;
        }               

        // The AI draws one random player. If the draw lands on itself or on a dead player, it
        // tries again on the next step.
        if(charController.isAI && target == null)
        {
            GameObject p  = players[Random.Range(0, players.Length)];
            CharacterParams entityData = p.GetComponent<CharacterParams>();

            if(p.gameObject == this.gameObject)
                return;

            if(entityData.isDeath)
                return;
            
            Rigidbody2D head = p.GetComponent<CharacterParts>().head;

            target = head.transform;
            targetParams = entityData;
        }
        else
        {
            // The human player re-picks the nearest living player every step, so its target can
            // change as bodies move.
            if(!charController.isAI)
            {
                GameObject p = null;
                GameObject nearestHead = null;

                // Players farther away than this starting distance of 10000 are never chosen.
                float minDistance = 10000.0f;

                foreach (var entity in players)
                {
                    CharacterParams entityData = entity.GetComponent<CharacterParams>();

                    if(entity.gameObject == this.gameObject)
                        continue;

                    if(entityData.isDeath)
                        continue;

                    Rigidbody2D head = entity.GetComponent<CharacterParts>().head;

                    // Distance is measured from this object's root transform to each candidate's
                    // head.
                    float distance = Vector3.Distance(transform.position, head.transform.position);

                    if(distance < minDistance)
                    {
                        minDistance = distance;
                        p = entity.gameObject;
                        nearestHead = head.gameObject;
                    }
                }
                
                if(p != null)
                    target = nearestHead.transform;
            }
        }
    }
}
