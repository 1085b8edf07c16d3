using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Плавная анимация появления и исчезновения окна
public class FadeGroup : MonoBehaviour {
	private CanvasGroup canvasGroup;

	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void UnFade()
	{
		StopAllCoroutines();
		StartCoroutine(IUnFade());
	}

	public void Fade()
	{
		StopAllCoroutines();
		StartCoroutine(IFade());
	}

	private IEnumerator IUnFade()
	{
		canvasGroup.blocksRaycasts = true;
		for(float i = 0f;i < 1f;i += 0.02f)
		{
			canvasGroup.alpha = i;
			yield return new WaitForFixedUpdate();
		}
		canvasGroup.alpha = 1f;
		canvasGroup.interactable = true;
	}

	private IEnumerator IFade()
	{
		canvasGroup.interactable = false;
		for(float i = 1f;i > 0f;i -= 0.02f)
		{
			canvasGroup.alpha = i;
			yield return new WaitForFixedUpdate();
		}
		canvasGroup.alpha = 0f;
		canvasGroup.blocksRaycasts = false;
	}
}
