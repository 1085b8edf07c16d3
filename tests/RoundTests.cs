/*
 * Covers a round from countdown to end screen: countdown and clock, bot targeting, the Chaser, the
 * time limit with its score and ad counter, restart, pause, menu, and how characters look and
 * pose. Characters are all objects tagged Player, bots included, taken through their controllers.
 * Tests that need an early end damage each bot by 1000, and Quiet lets a round run to its limit
 * instead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Host
{
    private static CharacterController[] Characters => GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<CharacterController>()).ToArray();

    // Takes the guns and the turret out, so that nobody dies in the round.
    private static void Quiet()
    {
        foreach (string quiet in new[] { "Gun", "Gun2", "Turret" })
        {
            Find(quiet).SetActive(false);
        }
    }

    [Fact]
    public void RoundStartsAfterTheCountdown()
    {
        EnterRound();
        // Entering a round shows the banner and a countdown at 3, with every controller disabled
        // and no game UI listed.
        Assert.True(AdmobHelper.instance.bannerView.shown);
        Assert.Equal("3", Find<Text>("Countdown").text);
        Assert.All(Characters, c => Assert.False(c.enabled));
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "GameUI");

        // After 3.1 s the state is InGame and every controller and weapon holder is on. One second
        // later the countdown reads GO and the clock, which counts down from 30, reads 0:28.
        Run("wait 3.1");
        Assert.Equal(GameController.GameState.InGame, GameController.instance.currentState);
        Assert.All(Characters, c => Assert.True(c.enabled && c.GetComponent<CharacterWeapons>().enabled));
        Run("wait 1");
        Assert.Equal("GO", Find<Text>("Countdown").text);
        Assert.Equal("0:28", Find<Text>("Clock").text);
    }

    [Fact]
    public void BotsKeepGoingForTheirFreeWeaponThenKeepOneLivingCharacter()
    {
        StartRound();
        // With the turret off and Bot1 and Bot2 frozen, Bot3 targets an object tagged Weapon. It
        // keeps that same target for twenty 0.02 s steps.
        Find("Turret").SetActive(false);
        Find<CharacterController>("Bot1").enabled = Find<CharacterController>("Bot2").enabled = false;
        Run("wait 0.1");
        CharacterWeapons bot = Find<CharacterWeapons>("Bot3");
        Transform weapon = bot.target;
        Assert.Equal("Weapon", weapon.tag);
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.02");
            Assert.Same(weapon, bot.target);
        }

        Weapon gun = new[] { Find<Weapon>("Gun"), Find<Weapon>("Gun2") }.First(w => !w.used);
        // Calling OnTrigger with the bot's lower right hand gives it a free gun directly.
        gun.OnTrigger(bot.GetComponent<CharacterParts>().rightHandLower.gameObject);
        Run("wait 0.2");
        Assert.Same(gun, bot.weapon);
        // Once armed, the bot targets another character's Head and again holds that target.
        Transform character = bot.target;
        Assert.True(character.name == "Head" && character.root != bot.transform);
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.02");
            Assert.Same(character, bot.target);
        }
    }

    [Fact]
    public void ChaserWandersThenChasesThePlayer()
    {
        EnterRound();
        Transform chaser = Find("Chaser").transform.Find("Head");
        Transform player = Find<CharacterParts>("Player").head.transform;
        float closest = float.MaxValue;
        // Over 50 steps of 0.2 s, 10 s in all, the Chaser's head must come within 2 units of the
        // player's head at least once.
        for (int i = 0; i < 50; i++)
        {
            Run("wait 0.2");
            closest = System.Math.Min(closest, Vector3.Distance(chaser.position, player.position));
        }
        Assert.True(closest < 2);
    }

    [Fact]
    public void BotsRetargetAfterTenSecondsAndKeepMoving()
    {
        EnterRound();
        Quiet();
        // After 13 s, past the bots' 10 s retarget time, Bot3 must get a target within 25 short
        // steps. No null reference error may be logged, and its head must move.
        Run("wait 13");
        CharacterWeapons bot = Find<CharacterWeapons>("Bot3");
        Vector2 before = bot.GetComponent<CharacterParts>().head.position;
        bool targeted = false;
        for (int i = 0; i < 25; i++)
        {
            Run("wait 0.02");
            targeted |= bot.target != null;
        }
        Assert.DoesNotContain("NullReferenceException", errors.ToString());
        Assert.True(targeted);
        Assert.NotEqual(before, bot.GetComponent<CharacterParts>().head.position);
    }

    [Fact]
    public void RoundEndsAfterThirtySecondsWithAFullScreenAdEveryFourthRound()
    {
        // Rounds starts at 4, and AD is set to 3 after entering. At the end Rounds is 5, an
        // interstitial has been shown and AD is back to 0, while time runs at 0.3.
        PlayerPrefs.SetInt("Rounds", 4);
        EnterRound();
        PlayerPrefs.SetInt("AD", 3);
        Quiet();
        Run("wait 33.5");
        Assert.Equal(GameController.GameState.Ended, GameController.instance.currentState);
        Assert.Equal(5, PlayerPrefs.GetInt("Rounds"));
        Assert.Equal(0, PlayerPrefs.GetInt("AD"));
        Assert.Contains("showing InterstitialAd", console.ToString());
        Assert.Equal(0.3f, Time.timeScale);
        Assert.NotEqual(string.Empty, Find<Text>("WinPhrase").text);

        // 3.1 s later time is back at 1. The results show 0:30, Player as winner and a score of 4
        // to 19. The score equals Money, which started at 0 in the cleared preferences.
        Run("wait 3.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("0:30", Find<Text>("RoundTime").text);
        Assert.Equal("Player", Find<Text>("Winner").text);
        int score = int.Parse(Find<Text>("Score").text);
        Assert.InRange(score, 4, 19);
        Assert.Equal(score, PlayerPrefs.GetInt("Money"));
        Run("wait 1.5");
        Assert.Equal(1f, Find<CanvasGroup>("GameEndUI").alpha);
    }

    [Fact]
    public void AfterTheRoundRestartReloadsTheLevelAndMenuReturns()
    {
        EnterRound();
        string level = Scene;
        Run("wait 3.1");
        // Killing every bot ends the round at once, and the ad counter goes from 0 to 1.
        foreach (CharacterController bot in Characters.Where(c => c.isAI))
        {
            bot.GetComponent<CharacterParams>().Damage(1000);
        }
        Run("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("AD"));
        // Restart shows an interstitial and reloads the same level in the Ready state.
        Run("wait 3", "click Restart");
        Assert.Contains("showing InterstitialAd", console.ToString());
        Run("wait 2.1");
        Assert.Equal(level, Scene);
        Assert.Equal(GameController.GameState.Ready, GameController.instance.currentState);

        Run("wait 3.1");
        foreach (CharacterController bot in Characters.Where(c => c.isAI))
        {
            bot.GetComponent<CharacterParams>().Damage(1000);
        }
        Run("wait 4", "click Menu", "wait 2.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void PauseSlowsTimeAndTheMenuLeavesTheRound()
    {
        EnterRound();
        Run("wait 3.1", "click Pause");
        // Pause slows time to 0.01 and Resume sets it back to 1.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.True(Find("PausePanel").activeSelf);
        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "PausePanel");
        Run("click Pause", "click MainMenuButton", "wait 2.1");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void LooksAndMotionFollowTheirSettings()
    {
        EnterRound();
        GameObject bot = Find("Bot1");
        // Every sprite of a bot shares one colour that is not white. Its lower left leg has two
        // children, the first a Rounded_Part clone.
        Color color = bot.GetComponentInChildren<SpriteRenderer>().color;
        Assert.NotEqual(Color.white, color);
        Assert.All(bot.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(color, r.color));
        Assert.Equal(2, Find("Bot1LeftLegLower").transform.childCount);
        Assert.Equal("Rounded_Part(Clone)", Find("Bot1LeftLegLower").transform.GetChild(0).name);

        var outline = new MaterialPropertyBlock();
        Find<SpriteRenderer>("Gun").GetPropertyBlock(outline);
        // The gun's renderer carries an _Outline value of 1.
        Assert.Equal(1f, outline.GetFloat("_Outline"));

        Transform camera = Find("Main Camera").transform;
        Transform canvas = Find("WorldCanvas").transform;
        // After 3 s the camera is tilted about 5 degrees. The world canvas has also closed more
        // than half its gap to a point 4 units above the player's head.
        float canvasGap = Vector3.Distance(canvas.position, Find("Player").GetComponent<CharacterParts>().head.transform.position + new Vector3(0, 4, 0));
        Run("wait 3");
        Assert.InRange(camera.eulerAngles.z, 4.5f, 5.01f);
        Assert.True(Vector3.Distance(canvas.position, Find("Player").GetComponent<CharacterParts>().head.transform.position + new Vector3(0, 4, 0)) < canvasGap / 2);

        Run("click Pause", "click MainMenuButton", "wait 2.1");
        // Back in the menu the Spinner turns 2 degrees per 0.02 s step, and the logo colour
        // changes within 0.2 s.
        float spin = Find("Spinner").transform.eulerAngles.z;
        Run("wait 0.02");
        Assert.Equal(spin + 2, Find("Spinner").transform.eulerAngles.z, 2);
        Color logo = Find<SpriteRenderer>("Logo").color;
        Run("wait 0.2");
        Assert.NotEqual(logo, Find<SpriteRenderer>("Logo").color);
    }

    [Fact]
    public void TutorialClosesOnce()
    {
        EnterRound();
        Run("click CloseTutorial");
        // Close starts a fade below full alpha, and within 0.3 s the tutorial is no longer listed.
        Assert.True(Find<CanvasGroup>("Tutorial").alpha < 1);
        Run("wait 0.3");
        Assert.DoesNotContain(Engine.Objects(), g => g.name == "Tutorial");
    }

    [Fact]
    public void PoseIsReadOutAndEasedInto()
    {
        EnterRound();
        CharacterParts parts = Find<CharacterParts>("Player");
        // GetTransforms returns 11 vectors. Index 2 holds the head and index 10 the lower right
        // leg, and index 1 serves as the lower spine's reference below.
        Vector3[] pose = parts.GetTransforms();
        Assert.Equal(11, pose.Length);
        Assert.Equal(parts.head.position.x, pose[2].x);
        Assert.Equal(parts.rightLegLower.position.y, pose[10].y);

        // SetTransforms takes each x and y as a target position and z as an angle. Shifting every
        // x by 2 with z at 30 moves the lower spine 1.5 to 2.5 units right within 1 s, and turns
        // the head to 25 to 35 degrees.
        parts.SetTransforms(pose.Select(p => new Vector3(p.x + 2, p.y, 30)).ToArray());
        Run("wait 1");
        Assert.InRange(parts.spineLower.position.x - pose[1].x, 1.5f, 2.5f);
        Assert.InRange(parts.head.transform.eulerAngles.z, 25f, 35f);
    }
}
