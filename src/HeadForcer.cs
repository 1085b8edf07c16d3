using UnityEngine;

public class HeadForcer : MonoBehaviour
{
    RaycastHit2D hit;
    CharacterParams characterParams; // Параметры персонажа
    Rigidbody2D rb; // Физическое тело головы

    [SerializeField]
    float headForce = 3000f; // Сила выталкивания в вертикальном направлении
    [SerializeField]
    float height = 4f; // Высота притяжения
    [SerializeField]
    Gradient gradient = new Gradient(); // Градиент для отрисовки отладочных линий в сцене

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        characterParams = transform.root.GetComponent<CharacterParams>();
    }

    // В каждом физическом фрейме, проверяем нахождение террайна поряд с головой по вертикали
    void FixedUpdate()
    {
        // пуляем лучом в низ, с длинной height, на слои мира
        hit = Physics2D.Raycast(transform.position, Vector2.down, height, characterParams.worldLayers);
        // Проверка на поподание в коллайдер
        if (hit.collider)
        {
            // Если попали, то рисуем линии и выталкиваем голову вверх от поверхности
            float i = Vector3.Distance(transform.position, hit.point) / height;
            Debug.DrawLine(transform.position, hit.point, gradient.Evaluate(i));
            rb.AddForce(Vector3.up * ((1f - i) * headForce));
        } else
        {
            Debug.DrawLine(transform.position, transform.position + Vector3.down * 10, Color.white);
        }
    }
}
