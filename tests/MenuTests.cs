/*
 * Drives the main menu through Host: boot, saved and localized text, panel and tab swaps,
 * settings, level unlocking, the Play button and the ad helper. A restart is imitated by
 * Engine.Quit, PlayerPrefs.Reload and a second Boot, so a value counts as saved only if it comes
 * back after that reload. Many steps wait a fixed game time such as 1 or 1.1 s. Buttons and panels
 * change only after their show or hide animations have run.
 */
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Host
{
    [Fact]
    public void BootPicksTheSystemLanguageResetsCountersKeepsOneAdHelperAndWarmsPools()
    {
        // A nonzero ad counter and a Russian UI culture are set before boot so the assertions can
        // see boot reset the counter to 0 and pick the system language.
        PlayerPrefs.SetInt("AD", 2);
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            Boot();
        }
        finally
        {
            // Restored in finally so later tests do not run under the Russian culture.
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        Assert.Equal("MainMenu", Scene);
        Assert.Equal("ru-RU", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        Assert.Equal(0, PlayerPrefs.GetInt("AD"));
        // Single fails if boot leaves more than one object carrying the ad helper.
        Assert.Single(Engine.Objects(), g => g.GetComponent<AdmobHelper>() != null);
        Assert.True(AdmobHelper.instance.interstitial.IsLoaded());
        // Spawning one bullet right after boot must add exactly one object, the clone itself.
        int objects = Engine.Objects().Count();
        GameObject bullet = PoolManager.SpawnObject((GameObject)Resources.Load("Weapons/Bullet"));
        Assert.Equal(objects + 1, Engine.Objects().Count());
        Assert.Equal("Bullet(Clone)", bullet.name);
    }

    [Fact]
    public void MainMenuShowsSavedDataAndUnlocksButtonsAfterTheirShowAnimation()
    {
        PlayerPrefs.SetString("Nickname", "Ann");
        PlayerPrefs.SetInt("Money", 7);
        PlayerPrefs.SetInt("Rounds", 3);
        Boot();

        Assert.Equal("Ann", Find<InputField>("Nickname").text);
        Assert.Equal("7", Find<Text>("Coins").text);
        Assert.Equal("3", Find<Text>("Rounds").text);
        Assert.Contains("banner requested", console.ToString());
        // Right after boot the Video button is disabled and its animator is in Hide, so the click
        // below shows no video. Once 1 s has passed the animator is in Show and the button is
        // enabled.
        Assert.False(Find<Button>("Video").interactable);
        Assert.Equal("Hide", Find<Animator>("Video").stateName);
        Run("click Video", "wait 1");
        Assert.DoesNotContain("showing RewardBasedVideoAd", console.ToString());
        Assert.True(Find<Button>("Video").interactable);
        Assert.Equal("Show", Find<Animator>("Video").stateName);

        Assert.Equal("Sprites/Default", Find<Image>("Background").material.name);
        // OnBlur(true) swaps the background image's material from Sprites/Default to UI/Default.
        GameSettings.Instance.OnBlur(true);
        Assert.Equal("UI/Default", Find<Image>("Background").material.name);
    }

    [Fact]
    public void PanelsSwapOneAtATimeAndExitEndsTheProgram()
    {
        Boot();
        // SettingsBack is clicked while the main panel is still hiding, and it does not start a
        // swap back. SettingsPanel stays active, and MainPanel is no longer listed once its 1.1 s
        // hide is over.
        Run("wait 1", "click SettingsButton", "click SettingsBack");
        Assert.Equal("Hide", Find<Animator>("MainPanel").stateName);
        Assert.True(Find("SettingsPanel").activeSelf);
        Run("wait 1.1");
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "MainPanel");
        Assert.True(Find("SettingsPanel").activeSelf);
        // Exit opens a confirmation, and only the Confirm click sets quitRequested.
        Run("click SettingsBack", "wait 1.1", "click ExitButton", "wait 1.1", "click Confirm");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void NicknameIsSavedShownNextStartAndFloatsOverThePlayer()
    {
        Boot();
        // Typing the name, quitting and reloading the preferences file imitates a restart, so the
        // second boot has to read the nickname back from the file.
        Run("type Nickname Zed");
        Engine.Quit();
        PlayerPrefs.Reload();
        Boot();
        Assert.Equal("Zed", Find<InputField>("Nickname").text);

        Run("click Play", "wait 1.5");
        Assert.Equal("Zed", Find<Nickname>("Player").nickName);
        Assert.Equal("Zed", Find<TextMesh>("PlayerName").text);
        Assert.Equal("Crown(Clone)", Find("PlayerName").transform.GetChild(0).name);
    }

    [Fact]
    public void SettingsTabsShowOnePanelWithItsButtonGray()
    {
        Boot();
        Run("wait 1", "click SettingsButton", "wait 1.1");
        Assert.True(Find("GamePanel").activeSelf);
        // The selected tab's normal colour is gray and the other tabs are white.
        Assert.Equal(Color.gray, Find<Button>("GameTab").colors.normalColor);

        Run("click GraphicsTab");
        Assert.True(Find("GraphicsPanel").activeSelf);
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "GamePanel");
        Assert.Equal(Color.white, Find<Button>("GameTab").colors.normalColor);
        Assert.Equal(Color.gray, Find<Button>("GraphicsTab").colors.normalColor);
    }

    [Fact]
    public void SettingsGetDefaultsSaveAtOnceAndComeBackOnTheNextStart()
    {
        Boot();
        // Boot writes defaults for missing keys: difficult becomes 2 and effects becomes 1.
        Assert.Equal(2, PlayerPrefs.GetInt("difficult"));
        Assert.Equal(1, PlayerPrefs.GetInt("effects"));
        Run("wait 1", "click SettingsButton", "wait 1.1", "set blood off", "click ControllTab", "set difficult 0", "click GraphicsTab", "set resolution 2", "set fullScreen on", "set effects off");
        Assert.Equal(0, PlayerPrefs.GetInt("blood"));
        // Resolution option 2 with full screen gives 800x600.
        Assert.Equal((800, 600, true), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.False(GameSettings.Instance.effects);

        // Quitting shows the banner again even after HideBanner.
        AdmobHelper.instance.HideBanner();
        Engine.Quit();
        Assert.True(AdmobHelper.instance.bannerView.shown);
        PlayerPrefs.Reload();
        Boot();
        Run("wait 1", "click SettingsButton", "wait 1.1");
        Assert.False(Find<Toggle>("blood").isOn);
        Assert.Equal(0, GameSettings.Instance.difficultUI.value);
        Assert.Equal(2, GameSettings.Instance.resolution);
        Assert.False(GameSettings.Instance.effects);
    }

    [Fact]
    public void LanguageChoiceSwitchesLocalizedLabels()
    {
        Boot();
        // Language index 0 gives the title Арена, and index 1 gives Arena.
        Run("wait 1", "click SettingsButton", "wait 1.1", "set language 0");
        Assert.Equal(0, PlayerPrefs.GetInt("language"));
        Run("click SettingsBack", "wait 1.1");
        Assert.Equal("Арена", Find<Text>("Title").text);
        GameSettings.Instance.OnLanguage(1);
        Assert.Equal("Arena", Find<Text>("Title").text);
    }

    [Fact]
    public void LevelsUpToTheSavedProgressOpenAndAButtonLoadsItsScene()
    {
        // With OpenedLevels at 2, the first three level buttons are enabled, so the saved value
        // counts open levels beyond the first. The first Halloween button is open as well.
        PlayerPrefs.SetInt("OpenedLevels", 2);
        Boot();
        Run("wait 1", "click LevelsButton", "wait 1.1");
        Button[] levels = Find("LevelsContent").GetComponentsInChildren<Button>();
        Assert.Equal(new[] { true, true, true, false, false }, levels.Take(5).Select(b => b.interactable));
        Assert.Equal(new[] { true, false, false }, Find("HalloweenLevels").GetComponentsInChildren<Button>().Select(b => b.interactable));
        // Raising the saved value to the button count and calling LoadLevels again unlocks every
        // button without another boot.
        PlayerPrefs.SetInt("OpenedLevels", levels.Length);
        Find<Levels>("LevelsPanel").LoadLevels();
        Assert.All(levels, b => Assert.True(b.interactable));

        Run("click Level2");
        // The loading picture is set at once, and the scene switches within 2.1 s.
        Assert.NotNull(Find<RawImage>("LoadingImage").texture);
        Run("wait 2.1");
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void PlayLoadsARandomLevel()
    {
        Boot();
        // At 1 s the menu scene is still active. By 1.3 s one of Level1 to Level9 has loaded, and
        // the player keeps the default nickname Player because none was typed.
        Run("click Play", "wait 1");
        Assert.Equal("MainMenu", Scene);
        Run("wait 0.3");
        Assert.Matches("^Level[1-9]$", Scene);
        Assert.Equal("Player", Find<Nickname>("Player").nickName);
    }

    [Fact]
    public void AdsLoadOnALaterFrameAndAreUsedUpWhenShown()
    {
        Boot();
        AdmobHelper ads = AdmobHelper.instance;
        // Showing the interstitial uses it up, and the next one loads on a later frame. So
        // IsLoaded is false straight after ShowAD and true after 0.1 s.
        ads.ShowAD();
        Assert.Contains("showing InterstitialAd ca-app-pub-0000000000000000/0000000001", console.ToString());
        Assert.False(ads.interstitial.IsLoaded());
        Run("wait 0.1");
        Assert.True(ads.interstitial.IsLoaded());

        // A video requested in this frame is not ready yet, so the first ShowVideo shows nothing.
        ads.RequestVideo(false);
        ads.ShowVideo();
        Assert.DoesNotContain("showing RewardBasedVideoAd", console.ToString());
        Run("wait 0.1");
        ads.ShowVideo();
        Assert.Contains("showing RewardBasedVideoAd ca-app-pub-0000000000000000/0000000002", console.ToString());
        // The menu's Video button shows a second video. Splitting the console text on the marker
        // gives three pieces for two occurrences, hence the minus one.
        Run("wait 2", "click Video", "wait 0.1");
        Assert.False(ads.rewardBasedVideo.IsLoaded());
        Assert.Equal(2, console.ToString().Split("showing RewardBasedVideoAd").Length - 1);
        // Once used, the video stays unloaded until RequestVideo is called again and a frame
        // passes.
        ads.RequestVideo(false);
        Run("wait 0.1");
        Assert.True(ads.rewardBasedVideo.IsLoaded());

        ads.ShowBanner();
        Assert.True(ads.bannerView.shown);
        ads.HideBanner();
        Assert.False(ads.bannerView.shown);
        ads.ShowBanner();
        Assert.True(ads.bannerView.shown);
    }
}
