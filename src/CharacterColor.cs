/*
 * Tints every sprite under the character with one color. When randomColor is set, Awake first
 * picks a random hue at full saturation and brightness.
 */
using UnityEngine;

public class CharacterColor : MonoBehaviour
{
    public  Color    characterColor;

    [SerializeField]
    private bool     randomColor;
    
    private void Awake()
    {
        SetColor();
    }

    public void SetColor()
    {
        if(randomColor)
        {
            characterColor = Random.ColorHSV(0f, 1f, 1f, 1f, 1f, 1f);    
        }
        var renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (var renderer in renderers)
        {
            renderer.color = characterColor;
        }
    }
}
