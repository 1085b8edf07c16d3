using UnityEngine;

// Класс для хранения объектов эффектов в игре
public class GameEffects : MonoBehaviour
{
    [SerializeField]
    GameObject jumpEffect;
    [SerializeField]
    GameObject bloodEffect;
    [SerializeField]
    GameObject sparkEffect;
    [SerializeField]
    GameObject bullet;
    
    // При загрузке, разогреваем пул определенного количества объектов
    void Start()
    {
        PoolManager.WarmPool(sparkEffect, 10);
        PoolManager.WarmPool(jumpEffect, 10);
        PoolManager.WarmPool(bloodEffect, 10);
        PoolManager.WarmPool(bullet, 10);

        DontDestroyOnLoad(gameObject);
    }
}
