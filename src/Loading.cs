using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	public static Loading instance;

	[SerializeField]
	private bool autoHide;
	[SerializeField]
	private bool autoShow;
	private RawImage image;

	[SerializeField]
	private float speed = 0.2f;

	[SerializeField]
	private List<Texture2D> showImages;

	[SerializeField]
	private List<Texture2D> hideImages;

	private void Awake () {
		image = GetComponentInChildren<RawImage> ();
		instance = this;
		if (autoShow) {
			Invoke ("Show", 0);
		}
		if (autoHide) {
			Invoke ("Hide", 0);
		}
	}

	public void Show () {
		StopAllCoroutines ();
		StartCoroutine (IShow ());
	}

	public void Hide () {
		StopAllCoroutines ();
		StartCoroutine (IHide ());
	}

	private IEnumerator IShow () {
		int max = showImages.Count;
		for (int i = 0; i < max; i++) {
			image.texture = showImages[i];
			yield return new WaitForSecondsRealtime(speed);
		}
	}

	private IEnumerator IHide () {
		int max = hideImages.Count;
		for (int i = 0; i < max; i++) {
			image.texture = hideImages[i];
			yield return new WaitForSecondsRealtime(speed);
		}
	}
}
