using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour {
	[SerializeField] private GameObject levelsContent;
	[SerializeField] private GameObject halloweenLevels;


	private void Awake () {
		CloseLevels ();
		LoadLevels ();
	}

	public void LoadLevels () {
		int levels = PlayerPrefs.GetInt ("OpenedLevels");
		for (int i = 0; i < levels + 1 && i < levelsContent.transform.childCount; i++) {
			Transform currL = levelsContent.transform.GetChild (i);
			currL.GetComponent<Button>().interactable = true;
		}

		int levelsHalloween = PlayerPrefs.GetInt ("HOpenedLevels");
		for (int i = 0; i < levelsHalloween + 1 && i < halloweenLevels.transform.childCount; i++) {
			Transform currL = halloweenLevels.transform.GetChild (i);
			currL.GetComponent<Button> ().interactable = true;
		}
	}

	public void CloseLevels () {
		for (int i = 0; i < levelsContent.transform.childCount; i++) {
			Transform currL = levelsContent.transform.GetChild (i);
			currL.GetComponent<Button>().interactable = false;
		}

		for (int i = 0; i < halloweenLevels.transform.childCount; i++) {
			Transform currL = halloweenLevels.transform.GetChild (i);
			currL.GetComponent<Button> ().interactable = false;
		}
	}
}
