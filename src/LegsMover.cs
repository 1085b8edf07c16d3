using UnityEngine;

// Данный класс анимирует ноги
public class LegsMover : MonoBehaviour
{
    Rigidbody2D rb;
    CharacterController characterController;
    float swing;
    bool swingBack;

    void Awake ()
    {
        rb = GetComponent<Rigidbody2D>();
        characterController = transform.root.GetComponent<CharacterController>();
    }
	
	// Анимируем ноги, заставляя комбинированную силу колебаться на горизонтали и быть постоянной на вертикали 
	// (Скрипт работает только при движении игрока)
	void FixedUpdate ()
    {
		if(characterController.inMove)
        {
            if (swingBack)
            {
                swing -= Time.deltaTime * 25;
                if (swing < -2)
                {
                    swingBack = false;
                }
            } else
            {
                swing += Time.deltaTime * 25;
                if (swing > 2)
                {
                    swingBack = true;
                }
            }

            rb.AddForce(new Vector2(swing * 200, -200));
        }
	}
}
