/*
 * Moves a character's ragdoll each physics step, either from the on-screen joystick or, for AI,
 * toward the target that CharacterWeapons chooses. It also handles jumps and a periodic push.
 * FixedUpdate builds up the jump, retarget and push timers, and the actions they gate reset them.
 * A sharp change in head velocity shakes the camera. Awake reads the joystick from
 * GameController.instance, so that must already exist.
 */
using UnityEngine;


public class CharacterController : MonoBehaviour
{

    private CharacterParts          charParts;
    private CharacterParams         charParams;
    private CharacterWeapons        characterWeapons;
    private Stick                   androidJoystick;

    public bool                     isAI;

    public bool                     allowJump = true;

    public float                    jumpHeight = 100.0f;

    /// <summary>
    /// Seconds since the last jump. AI characters build it up at half rate.
    /// </summary>
    private float                   jumpDelay;
    private float                   retargetDelay;


    [HideInInspector]
    public float pushDelay;

    public bool inMove;

    private Vector2 lastVel;
        
    private void Awake()
    {
        charParts           = GetComponent<CharacterParts>();
        charParams          = GetComponent<CharacterParams>();
        androidJoystick     = GameController.instance.androidJoystick;
        characterWeapons    = GetComponent<CharacterWeapons>();
    }

    public void FixedUpdate()
    {
        // Change in head velocity since the previous step. Anything above 50 is treated as an
        // impact worth a camera shake.
        float delta     = (lastVel - charParts.head.velocity).magnitude;

        if(delta > 50)
        {
            GameController.instance.gameCamera.Shake();
        }

        lastVel = charParts.head.velocity;

        // At half rate, the AI's 3-second auto jump below fires only after 6 seconds of real time.
        if(isAI)
        {
            jumpDelay       += Time.fixedDeltaTime / 2.0f;
        }
        else
        {
            jumpDelay       += Time.fixedDeltaTime;
        }

        // Growth stops at 2, the threshold Push checks before firing.
        if(pushDelay < 2.0f)
        {
            pushDelay += Time.fixedDeltaTime;
        }
        retargetDelay   += Time.fixedDeltaTime;

        if(isAI)
        {
            Transform target = characterWeapons.target;
            if(target != null)
            {
                if(jumpDelay > 3.0f)
                {
                    Jump();
                    jumpDelay = 0.0f;
                }

                // Every 10 seconds the AI drops its target, so CharacterWeapons picks a new one on
                // its next step.
                if(retargetDelay > 10.0f)
                {
                    characterWeapons.target = null;
                    retargetDelay = 0.0f;
                }

                Vector3 dir = -(charParts.head.transform.position - target.transform.position).normalized;
                
                // Normalizing a zero vector gives zero, so inMove is false only when the head sits
                // exactly on the target.
                if(dir.magnitude > 0)
                {
                    inMove = true;
                }
                else
                {
                    inMove = false;
                }

                dir *= charParams.movementSpeed;                

                // After scaling by movementSpeed (100 by default), even a slight upward direction
                // triggers a jump. For example, a normalized y of 0.03 becomes 3, which is above
                // 2.
                if(allowJump && dir.y > 2 && jumpDelay > 0.4f)
                {
                    Jump();
                }
                // Only horizontal force is applied. Vertical motion comes from jumps alone.
                dir.y = 0;

                // AI characters push with half the force the player uses.
                charParts.head.AddForce(dir / 2);
            }           
        }
        else
        {
			Vector3 move    = new Vector3 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical")).normalized;
			// Player movement comes from the on-screen joystick's delta.
			move = androidJoystick.delta;
			if(move.magnitude > 0)
			{
				inMove = true;
			}
			else
			{
				inMove = false;
			}
			
			move           *= charParams.movementSpeed;

			if (allowJump && Input.GetKeyDown (KeyCode.Space) && jumpDelay > 0.4f) {
				Jump ();				
			} 

			move.y = 0;

			charParts.head.AddForce (move);
        }
    }

    public void Jump()
    {
        charParts.head.AddForce(Vector3.up * jumpHeight);    
        // Clearing allowJump blocks the allowJump-gated jumps in FixedUpdate and DelayJump until
        // something sets it true again.
        allowJump   = false;
        jumpDelay   = 0.0f;


        // Spawns the pooled jump effect two units below the head, tilted -90 degrees on X.
        GameObject jump = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Jump"));
        jump.transform.position = charParts.head.position + Vector2.down * 2.0f;
        jump.transform.eulerAngles = new Vector3(-90.0f, 0, 0);
    }

    public void DelayJump()
    {
        // Does the same as Jump, but only after at least 0.4 s since the last jump and while
        // jumping is allowed.
        if(jumpDelay > 0.4f && allowJump)
        {
            charParts.head.AddForce(Vector3.up * jumpHeight);    
            allowJump   = false;
            jumpDelay   = 0.0f;

            GameObject jump = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Jump"));
            jump.transform.position = charParts.head.position + Vector2.down * 2.0f;
            jump.transform.eulerAngles = new Vector3(-90.0f, 0, 0);
        }
    }

    public void Push()
    {
        // Fires at most once every 2 seconds. It uses the joystick direction on both spine bodies.
        if(pushDelay >= 2.0f)
        {
            pushDelay = 0;

            Vector3 push = androidJoystick.delta;

            // The joystick delta is scaled by 20000 for each spine segment.
            charParts.spineUpper.AddForce(push * 20000);
            charParts.spineLower.AddForce(push * 20000);
        }
    }

}
