using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace SmartLocalization.Editor
{
	[RequireComponent(typeof(Text))]
	public class EaseLocalizeText : MonoBehaviour
	{

		private Text textObject;

		[Multiline]
		public string rus = string.Empty;
		[Multiline]
		public string eng = string.Empty;

		void Start()
		{
			textObject = GetComponent<Text>();

			//Register localize event
			var languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;

			//Initial localize call
			OnChangeLanguage(languageManager);
		}

		// Unregister the localize event
		void OnDestroy()
		{
			if (LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}

		/// <summary>
		/// OnChangeLanguage is called whenever the language is changed
		/// </summary>
		void OnChangeLanguage(LanguageManager languageManager)
		{
			Debug.Log(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
			switch (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode) {
				case "en":
					{
						textObject.text = eng;
						break;
					}
				case "ru-RU":
					{
						textObject.text = rus;
						break;
					}
				default:
					{
						textObject.text = eng;
						break;
					}
			}
		}

	}
}
