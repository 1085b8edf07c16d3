using UnityEngine;

/// <summary>
/// Обводка
/// </summary>
[ExecuteInEditMode]
public class SpriteOutline : MonoBehaviour {
	private SpriteRenderer spriteRenderer;
	public Color color = Color.white;

	// Use this for initialization
	private void OnEnable () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
		UpdateOutline (true);
	}

	private void OnDisable () {
		UpdateOutline (false);
	}

	private void Update () {
		UpdateOutline (true);
	}

	private void UpdateOutline (bool outline) {
		MaterialPropertyBlock mpb = new MaterialPropertyBlock ();
		spriteRenderer.GetPropertyBlock(mpb);
        mpb.SetFloat("_Outline", outline ? 1f : 0);
        mpb.SetColor("_OutlineColor", color);
        spriteRenderer.SetPropertyBlock(mpb);
	}
}
