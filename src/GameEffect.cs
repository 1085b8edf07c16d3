using UnityEngine;

// Обобщенный класс, требуемый для всех эффекты в данной игре. Нужен для объектных пулов
public class GameEffect : MonoBehaviour
{
    const float returnTime = 2;

    // Каждый раз после активации, запускаем метод Return с задержкой в returnTime секунд (ниже)
    void OnEnable()
    {
        Invoke("Return", returnTime);
    }

    // По-истечении returnTime секунд, данный эффект убирается обратно в пул
    public void Return()
    {
        PoolManager.ReleaseObject(gameObject);
    }
}
