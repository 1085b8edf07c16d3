using UnityEngine;

// Данный класс анимирует ноги
public class LegsMover : MonoBehaviour
{
    Rigidbody2D rb;
    CharacterController characterController;
    float timera;
    bool timerASwap;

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
            if (timerASwap)
            {
                timera -= Time.deltaTime * 25;
                if (timera < -2)
                {
                    timerASwap = false;
                }
            } else
            {
                timera += Time.deltaTime * 25;
                if (timera > 2)
                {
                    timerASwap = true;
                }
            }

            rb.AddForce(new Vector2(timera * 200, -200));
        }
	}
}
