// A small working replacement of the SmartLocalization plugin's language manager: it knows the
// system's language and the chosen one, and tells its listeners when the choice changes.
using System;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour
    {
        private static LanguageManager instance;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; } = new SmartCultureInfo("en");

        public static bool HasInstance => instance != null;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                }
                return instance;
            }
        }

        public static void SetDontDestroyOnLoad() => DontDestroyOnLoad(Instance);

        public string GetSystemLanguageEnglishName()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            return culture.Name.Length == 0 ? "Unknown" : CultureInfo.GetCultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
        }

        public void ChangeLanguage(string languageCode)
        {
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
            OnChangeLanguage?.Invoke(this);
        }
    }
}
