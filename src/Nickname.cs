using UnityEngine;

public class Nickname : MonoBehaviour
{
    CharacterController charController; // Контроллер игрока
    CharacterParts charParts; // Части персонажа

    [SerializeField]
    TextMesh textMesh;

    public string nickName; // Nickname переменная, заполняется ниже

    GameObject crown;

    void Awake()
    {
        charController = GetComponent<CharacterController>(); // Получаем контроллер
        charParts = GetComponent<CharacterParts>(); // Получаем части персонажа

        // Подменяем ник бота или юзера из PlayerPrefs по-умолчинию
        if (charController.isAI)
        {
            var text = (TextAsset)Resources.Load("Nicknames");
            var lines = text.text.Split('\n');
            nickName = lines[Random.Range(0, lines.Length)];
        }
        else
        {
            crown = (GameObject)Instantiate(Resources.Load("Crown"));
            crown.transform.SetParent(textMesh.transform);

            nickName = PlayerPrefs.GetString("Nickname");
            if (string.IsNullOrEmpty(nickName))
            {
                nickName = "Player";
            }
        }

        textMesh.text = nickName;
    }

    // Каждый кадр, сопровождаем ник над головоной мальчика
    public void Update()
    {
        textMesh.transform.position = charParts.head.transform.position + Vector3.up * 3;

        if(crown != null)
        {
            crown.transform.position = charParts.head.transform.position + Vector3.up;
        }
    }

    // Если мы погибли, сообщаем об этом ;)
    public void Dead()
    {
        textMesh.text = "dead";
        textMesh.color = Color.red;
    }
}
