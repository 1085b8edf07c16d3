using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JumpButton : EventTrigger {

	private EventTrigger button;
	private CharacterController characterController;

	private void Awake()
	{
		List<GameObject> targetsPlayers = new List<GameObject>();
        targetsPlayers.AddRange(GameObject.FindGameObjectsWithTag("Player"));

		GameObject getPlayer = targetsPlayers.Find(x => !x.GetComponent<CharacterController>().isAI);
		characterController = getPlayer.GetComponent<CharacterController>();
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		characterController.DelayJump();
	}
}


public class LevelButton : MonoBehaviour 
{
	private Button button;

	private void Awake()
	{
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClick);
	}

	private void OnClick()
	{
		GameController.instance.LoadLevel(name);
	}
}

public class PushButton : EventTrigger {

	private CharacterController characterController;
	private Image pushFill;

	private void Awake()
	{
		pushFill = transform.GetChild(0).GetComponent<Image>();

		List<GameObject> targetsPlayers = new List<GameObject>();
        targetsPlayers.AddRange(GameObject.FindGameObjectsWithTag("Player"));

		GameObject getPlayer = targetsPlayers.Find(x => !x.GetComponent<CharacterController>().isAI);
		characterController = getPlayer.GetComponent<CharacterController>();
	}

	public void Update()
	{
		pushFill.fillAmount = characterController.pushDelay/2;
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		characterController.Push();
	}
}
