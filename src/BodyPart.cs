/*
 * Handles one body part of a character. Contact with world layers lets the root's controller jump
 * again. Fast hits from damaging layers call CharacterParams.Damage and fade the part's sprites
 * from red back to their starting color. A part can also be pushed downward on every physics step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class BodyPart : MonoBehaviour {
	private CharacterParams charParams;
	private CharacterController charController;
	public bool allowDamage = false;
	public int damage=1;
	public bool allowBulletTime = true;
	public bool activedPart = true;
	bool allowGetDamage = true;
	SpriteRenderer spriteRenderer;
	Color spriteColor;
   PartRounder partRounder;
    Rigidbody2D rb;

    public bool downForce = false;
	[SerializeField]
	float downForcePower = 200;
	// Use this for initialization
	void Start () {
		// The root's components are shared by every part of one character.
		charParams = transform.root.GetComponent<CharacterParams> ();
		charController = transform.root.GetComponent<CharacterController> ();
		spriteRenderer = GetComponent<SpriteRenderer> ();
        partRounder = GetComponent<PartRounder>();
        spriteColor=spriteRenderer.color;
        rb = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        if (downForce)
        {
            // This acts like extra gravity on this part alone.
            rb.AddForce(Vector2.down * downForcePower);
        }
    }
    void OnCollisionEnter2D(Collision2D collision){
		// Inactive parts ignore all contacts, both ground and damage.
		if (!activedPart)
			return;
		// Shifting 1 by the layer index gives that layer's mask bit; for example, layer 8 gives
		// 256.
		if ((1 << collision.gameObject.layer & charParams.worldLayers) != 0) {
			charController.allowJump = true;
		} 
		if ((1 << collision.gameObject.layer & charParams.damagedLayers) != 0) {
			// Bodies slower than 20 units per second do no damage.
			if (collision.rigidbody.velocity.magnitude < 20)
				return;
			if (allowDamage && allowGetDamage) {
				// Stopping first keeps only one fade running.
				StopAllCoroutines ();
				StartCoroutine (Damage ());


			}
        }
	}
    IEnumerator Damage()
    {

        if (allowDamage)
        {
            charParams.Damage(1);
            allowGetDamage = false;
            Gradient gradient = new Gradient();
            gradient.colorKeys = new GradientColorKey[] { new GradientColorKey(Color.red, 1.0f),new GradientColorKey(spriteColor,0) };
            // Steps t from 1 down by 0.01, about 100 physics steps, moving the color from red
            // toward spriteColor.
            for (float t = 1; t > 0; t -= 0.01f)
            {
                spriteRenderer.color = gradient.Evaluate(t);
                if (partRounder != null)
                {
                    if (partRounder.upperSprite != null)
                        partRounder.upperSprite.color = gradient.Evaluate(t);
                    if (partRounder.lowerSprite != null)
                        partRounder.lowerSprite.color = gradient.Evaluate(t);
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForSeconds(1f);
            allowGetDamage = true;
        }
    }
}
