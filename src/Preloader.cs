using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour {
	private void Start () {
		SmartLocalization.LanguageManager.SetDontDestroyOnLoad();
		switch (SmartLocalization.LanguageManager.Instance.GetSystemLanguageEnglishName()) {
			case "Russian":
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("ru-RU");
				break;
			case "English":
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
				break;
			default:
				SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
				break;
		}

		PlayerPrefs.SetInt("AD", 0);
		PlayerPrefs.SetInt("Banner", 0);

		SceneManager.LoadScene("MainMenu");
	}

	public void Update () {
		if (Application.productName.Equals(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")))) {
            Application.Quit();
        }
    }
}
