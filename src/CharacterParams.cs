/*
 * Holds a character's health and movement tuning and applies damage and death. Damage spawns blood
 * and subtracts health, and it drops any held weapon. When health reaches zero, Damage clamps it
 * to zero and calls Death once. Death marks the character dead and disables its head forcer, its
 * controller and every BodyPart.
 */
using UnityEngine;

public class CharacterParams : MonoBehaviour
{
    private     CharacterParts  charParts;
    private     CharacterWeapons characterWeapons;

    private     Nickname        nickName;
    [Header("Character Params:")]
    public int                  health = 100;
    public int                  maxHealth = 100;
    public float                movementSpeed = 100;
    public float                randomizePower = 2.0f;

    public bool                 randomize;

    public LayerMask            damagedLayers;

    public LayerMask            worldLayers;
    

    public Gradient healthGradient;

    public bool isDeath;

    void Start()
    {
        charParts = GetComponent<CharacterParts>();
        nickName = GetComponent<Nickname>();
        characterWeapons = GetComponent<CharacterWeapons>();

        // Start doubles the configured health, so the default 100 becomes 200 while maxHealth
        // stays at 100.
        health *= 2;
    }

    public void Damage(int damage)
    {
        GameObject blood = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/LQBlood"));
        blood.transform.position = charParts.spineLower.transform.position;

        health     -= damage;

        if(characterWeapons.weapon != null)
            characterWeapons.weapon.DropWeapon();

        if(health <= 0.0f)
        {
            health = 0;

            // The isDeath check keeps further hits on a dead character from running Death again.
            if(!isDeath)
                Death();
        }
    }

    public void Death()
    {
        nickName.Dead();

        isDeath = true;

        GetComponentInChildren<HeadForcer>().enabled = false;
        GetComponent<CharacterController>().enabled = false;
        var parts = GetComponentsInChildren<BodyPart>();

        var weapon = GetComponent<CharacterWeapons>().weapon;

        if(weapon != null)
            weapon.DropWeapon();

        foreach (var part in parts)
        {
            part.enabled = false;
        }
    }
}
