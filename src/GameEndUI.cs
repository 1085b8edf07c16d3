using UnityEngine;
using UnityEngine.UI;

public class GameEndUI : MonoBehaviour {
	private FadeGroup fadeGroup;

	[Header ("UI")]
	[SerializeField]
	private Text gameTime;
	[SerializeField]
	private Text score;
	[SerializeField]
	private Text whoWin;

	private void Awake () {
		fadeGroup = GetComponent<FadeGroup> ();
	}

	public void ShowPanel () {
		fadeGroup.UnFade ();
		float sec = GameController.instance.gameTime;
		gameTime.text = string.Format ("{0}:{1:00}", (int) sec / 60, (int) sec % 60);
		whoWin.text = GameController.instance.winName;

		int newScore = Random.Range (4, 20);
		score.text = newScore + string.Empty;
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + newScore);
	}

	public void LoadNextLevel () {
		GameController.instance.LoadLevel ("Level" + Random.Range(1, 10));
	}

	public void RestartLevel () {
		GameController.instance.RestartLevel ();
	}

	public void MainMenu () {
		GameController.instance.LoadLevel ("MainMenu");
	}
}
