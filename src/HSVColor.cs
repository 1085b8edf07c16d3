using UnityEngine;
using UnityEngine.UI;

public class HSVColor : MonoBehaviour {
	private SpriteRenderer sprite;
	private void Awake()
	{
		sprite = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		sprite.color = Color.HSVToRGB(Mathf.PingPong(Time.time, 1), 1, 1);
	}
}
