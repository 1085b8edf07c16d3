/*
 * Holds the player's gameplay, graphics and audio options as fields, persists them in PlayerPrefs
 * and mirrors them onto the settings menu widgets. Awake writes defaults on the first launch,
 * keeps the object across scene loads, then loads every value back and pushes it to the UI. Each
 * On* handler updates one field and saves everything; some also invoke updateSettings so listeners
 * can reapply options. Instance always returns an object, creating a bare one named Settings when
 * none has been set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;

public class GameSettings : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. The constructor also assigns it, so the latest constructed
    /// component replaces any earlier one.
    /// </summary>
    private static GameSettings instance;

    // UI
    public Toggle bloodUI;
    public Toggle bulletTimeUI;
    public Toggle rainUI;
    public Toggle xRayUI;
    public Dropdown difficultUI;
    public Dropdown languageUI;

    public Toggle hqBloodUI;
    public Toggle hqWaterUI;
    public Toggle postProcessingUI;
    public Toggle volumetricLightUI;
    public Toggle effectsUI;

    public Toggle blurUI;
    public Toggle fullScreenUI;
    [HideInInspector]
    public int resolution;
    public Dropdown resolutionUI;
    public Slider masterVolumeUI;
    public Slider musicVolumeUI;

    // Settings
    [HideInInspector]
    public bool blood = true;
    [HideInInspector]
    public bool bulletTime = true;
    [HideInInspector]
    public bool rain = true;
    [HideInInspector]
    public bool xRay = true;
    [HideInInspector]
    public int difficult = 2;
    [HideInInspector]
    public int language = 1;

    [HideInInspector]
    public bool hqBlood = true;
    [HideInInspector]
    public bool hqWater = true;
    [HideInInspector]
    public bool postProcessing = true;
    [HideInInspector]
    public bool volumetricLight = true;
    [HideInInspector]
    public bool effects = true;


    [HideInInspector]
    public bool blur = true;
    [HideInInspector]
    public bool fullScreen = true;
    [HideInInspector]
    public float masterVolume = 1;
    [HideInInspector]
    public float musicVolume = 0.5f;

    /// <summary>
    /// Raised by UpdateSettings. Only the blur, effects, language, post-processing and volumetric
    /// light handlers trigger it.
    /// </summary>
    public UnityEvent updateSettings = new UnityEvent();

    GameSettings()
    {
        Instance = this;
    }

    public static GameSettings Instance
    {
        get
        {
            // Creates a GameObject named Settings carrying this component when none is registered,
            // so callers never get null.
            if (instance == null)
            {
                instance = new GameObject("Settings").AddComponent<GameSettings>();
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public void Awake()
    {
        Debug.Log(LanguageManager.Instance.GetSystemLanguageEnglishName());
        LanguageManager.SetDontDestroyOnLoad();

        // firstStart reads as 0 until it is set, so on the first launch defaults are written to
        // PlayerPrefs before LoadSettings reads them back. Later launches go straight to loading.
        if (PlayerPrefs.GetInt("firstStart") == 0)
        {
            DefaultSettings();
            SetUIValues();
            PlayerPrefs.SetInt("firstStart", 1);
        }

        DontDestroyOnLoad(gameObject);
        LoadSettings();
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void LoadSettings()
    {
        // Booleans are stored as 0 or 1 and read back as value == 1. A missing key therefore
        // yields false, and missing ints or floats yield 0.
        blood = PlayerPrefs.GetInt("blood") == 1;
        bulletTime = PlayerPrefs.GetInt("bulletTime") == 1;
        rain = PlayerPrefs.GetInt("rain") == 1;
        xRay = PlayerPrefs.GetInt("xRay") == 1;
        difficult = PlayerPrefs.GetInt("difficult");
        language = PlayerPrefs.GetInt("language");

        hqBlood = PlayerPrefs.GetInt("hqBlood") == 1;
        hqWater = PlayerPrefs.GetInt("hqWater") == 1;
        postProcessing = PlayerPrefs.GetInt("postProcessing") == 1;
        volumetricLight = PlayerPrefs.GetInt("volumetricLight") == 1;
        effects = PlayerPrefs.GetInt("effects") == 1;
        blur = PlayerPrefs.GetInt("blur") == 1;
        fullScreen = PlayerPrefs.GetInt("fullscreen") == 1;
        resolution = PlayerPrefs.GetInt("resolution");
        masterVolume = PlayerPrefs.GetFloat("masterVolume");
        musicVolume = PlayerPrefs.GetFloat("musicVolume");

        // Pushing the values to the UI also calls OnLanguage, which saves all settings again and
        // raises updateSettings.
        SetUIValues();
    }

    public void SetUIValues()
    {
        // Screen mode and language are applied first. Any exception thrown by a step is swallowed
        // and skips every assignment after it.
        try
        {
            Screen.fullScreen = fullScreen;
            OnLanguage(language);
            bloodUI.isOn = blood;
            bulletTimeUI.isOn = bulletTime;
            rainUI.isOn = rain;
            xRayUI.isOn = xRay;
            difficultUI.value = difficult;
            languageUI.value = language;

            hqBloodUI.isOn = hqBlood;
            hqWaterUI.isOn = hqWater;
            postProcessingUI.isOn = postProcessing;
            volumetricLightUI.isOn = volumetricLight;
            effectsUI.isOn = effects;
            blurUI.isOn = blur;
            fullScreenUI.isOn = fullScreen;
            resolutionUI.value = resolution;
            masterVolumeUI.value = masterVolume;
            musicVolumeUI.value = musicVolume;
        }
        catch (Exception)
        {
        }
    }

    public void UpdateSettings()
    {
        updateSettings.Invoke();
    }

    public void SaveSettings()
    {
        // Every field is written on each save, and Convert.ToInt32 turns a bool into 1 or 0. The
        // fullscreen key is lowercase, matching LoadSettings.
        PlayerPrefs.SetInt("blood", Convert.ToInt32(blood));
        PlayerPrefs.SetInt("bulletTime", Convert.ToInt32(bulletTime));
        PlayerPrefs.SetInt("rain", Convert.ToInt32(rain));
        PlayerPrefs.SetInt("xRay", Convert.ToInt32(xRay));
        PlayerPrefs.SetInt("difficult", difficult);
        PlayerPrefs.SetInt("language", language);

        PlayerPrefs.SetInt("hqBlood", Convert.ToInt32(hqBlood));
        PlayerPrefs.SetInt("hqWater", Convert.ToInt32(hqWater));
        PlayerPrefs.SetInt("postProcessing", Convert.ToInt32(postProcessing));
        PlayerPrefs.SetInt("volumetricLight", Convert.ToInt32(volumetricLight));
        PlayerPrefs.SetInt("effects", Convert.ToInt32(effects));
        PlayerPrefs.SetInt("blur", Convert.ToInt32(blur));
        PlayerPrefs.SetInt("fullscreen", Convert.ToInt32(fullScreen));
        PlayerPrefs.SetInt("resolution", resolution);
        PlayerPrefs.SetFloat("masterVolume", masterVolume);
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        // Writes the preferences to disk right away instead of waiting for application exit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Resets every option except resolution, which keeps its current value, and saves the result.
    /// </summary>
    public void DefaultSettings()
    {
        blood = true;
        bulletTime = false;
        rain = true;
        xRay = true;
        difficult = 2;
        fullScreen = false;

        // Maps the system language to an index: Russian gives 0, and English or any other language
        // gives 1, matching OnLanguage's cases.
        switch (LanguageManager.Instance.GetSystemLanguageEnglishName())
        {
            case "English":
                language = 1;
                break;
            case "Russian":
                language = 0;
                break;
            default:
                language = 1;
                break;
        }

        hqBlood = false;
        hqWater = false;
        postProcessing = false;
        volumetricLight = false;
        effects = true;
        blur = false;
        masterVolume = 1;
        musicVolume = 0.5f;

        SaveSettings();
    }

    public void OnBlur(bool state)
    {
        blur = state;
        UpdateSettings();
        SaveSettings();
    }

    public void OnEffects(bool state)
    {
        effects = state;
        UpdateSettings();
        SaveSettings();
    }

    /// <summary>
    /// Unlike OnBlur or OnEffects, this handler and the next few only save; they do not raise
    /// updateSettings.
    /// </summary>
    public void OnHQBlood(bool state)
    {
        hqBlood = state;
        SaveSettings();
    }

    public void OnBlood(bool state)
    {
        blood = state;
        SaveSettings();
    }

    public void OnBulletTime(bool state)
    {
        bulletTime = state;
        SaveSettings();
    }

    public void OnXRay(bool state)
    {
        xRay = state;
        SaveSettings();
    }

    public void OnDifficult(int state)
    {
        difficult = state;
        SaveSettings();
    }

    public void OnLanguage(int state)
    {
        language = state;

        // Index 0 selects ru-RU, and any other index, including out-of-range values, selects en.
        // The raw index is still stored.
        switch (state)
        {
            case 0:
                LanguageManager.Instance.ChangeLanguage("ru-RU");
                break;
            case 1:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
            default:
                LanguageManager.Instance.ChangeLanguage("en");
                break;
        }

        SaveSettings();

        UpdateSettings();

    }


    public void OnPostProcessing(bool state)
    {
        postProcessing = state;
        UpdateSettings();
        SaveSettings();
    }

    public void OnVolume(bool state)
    {
        volumetricLight = state;
        UpdateSettings();
        SaveSettings();
    }


    /// <summary>
    /// Only toggles the screen mode and does not reapply the stored resolution. OnResolution, by
    /// contrast, passes the current flag.
    /// </summary>
    public void OnFullScreen(bool state)
    {
        fullScreen = state;
        Screen.fullScreen = state;
        SaveSettings();
    }


    public void OnResolution(int res)
    {
        resolution = res;
        // Maps the same index shown by resolutionUI to a fixed table of sizes, using the current
        // fullScreen flag; for example, 12 sets 1920x1080. Indices outside 0 to 16 change nothing
        // on screen but are still stored and saved.
        switch (res)
        {
            case 0:
                Screen.SetResolution(640, 480, fullScreen);
                break;
            case 1:
                Screen.SetResolution(800, 480, fullScreen);
                break;
            case 2:
                Screen.SetResolution(800, 600, fullScreen);
                break;
            case 3:
                Screen.SetResolution(1024, 600, fullScreen);
                break;
            case 4:
                Screen.SetResolution(1024, 768, fullScreen);
                break;
            case 5:
                Screen.SetResolution(1152, 864, fullScreen);
                break;
            case 6:
                Screen.SetResolution(1280, 720, fullScreen);
                break;
            case 7:
                Screen.SetResolution(1280, 768, fullScreen);
                break;
            case 8:
                Screen.SetResolution(1366, 768, fullScreen);
                break;
            case 9:
                Screen.SetResolution(1400, 1050, fullScreen);
                break;
            case 10:
                Screen.SetResolution(1600, 900, fullScreen);
                break;
            case 11:
                Screen.SetResolution(1600, 1200, fullScreen);
                break;
            case 12:
                Screen.SetResolution(1920, 1080, fullScreen);
                break;
            case 13:
                Screen.SetResolution(2048, 1152, fullScreen);
                break;
            case 14:
                Screen.SetResolution(2560, 1440, fullScreen);
                break;
            case 15:
                Screen.SetResolution(3200, 1800, fullScreen);
                break;
            case 16:
                Screen.SetResolution(3840, 2160, fullScreen);
                break;
        }

        SaveSettings();
    }

    /// <summary>
    /// Both teardown paths show the ad banner when an AdmobHelper exists.
    /// </summary>
    public void OnDestroy()
    {
        ShowBanner();
    }

    public void OnApplicationQuit()
    {
        ShowBanner();
    }

    public void ShowBanner()
    {
        if (AdmobHelper.instance != null)
        {
            AdmobHelper.instance.ShowBanner();
        }
    }


}
