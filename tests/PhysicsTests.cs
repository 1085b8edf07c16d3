/*
 * Checks ragdoll physics and weapons in a round: gun pickup, firing rate, stick movement and push,
 * jumping, bullets and damage zones, the turret and forces on body parts. Characters are reached
 * through CharacterParts. They are moved by shifting every Rigidbody2D under them by the same
 * amount, so the whole body moves at once. StartRoundWithStillBots disables the controllers of the
 * three bots after the countdown, leaving only the player and the test to move anything. Guns
 * cannot be taken in the first two seconds of a round, so tests that need a held gun wait past
 * that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsTests : Host
{
    private static CharacterParts Parts(string character) => Find<CharacterParts>(character);

    private static int ActiveCopies(string name) => Engine.Objects().Count(g => g.name == name);

    /// <summary>
    /// Takes the last bullet clone in the engine's list; the aim checks call it right after Shoot.
    /// </summary>
    private static Transform NewestBullet() => Engine.Objects().Last(g => g.name == "Bullet(Clone)").transform;

    private static void Move(string character, Vector2 delta)
    {
        foreach (Rigidbody2D part in Find(character).GetComponentsInChildren<Rigidbody2D>())
        {
            part.position += delta;
        }
    }

    private void StartRoundWithStillBots()
    {
        StartRound();
        foreach (string bot in new[] { "Bot1", "Bot2", "Bot3" })
        {
            Find<CharacterController>(bot).enabled = false;
        }
    }

    [Fact]
    public void PlayerWalksIntoAGunAndHoldsOnlyThatOne()
    {
        StartRoundWithStillBots();
        float start = Parts("Player").head.position.x;
        CharacterWeapons weapons = Find<CharacterWeapons>("Player");
        // Holding the stick right walks the player until it holds a weapon, for at most 100 steps
        // of 0.02 s, that is 2 s.
        Run("drag Stick 100 0");
        for (int i = 0; i < 100 && weapons.weapon == null; i++)
        {
            Run("wait 0.02");
        }
        Assert.True(Parts("Player").head.position.x > start + 0.1f);
        Assert.Same(Find<Automatic>("Gun"), weapons.weapon);
        Assert.True(weapons.usedWeapon);
        Assert.Same(Parts("Player").rightHandUpper.transform, Find("Gun").transform.parent);

        // Pressing a second gun against the player's body does not swap weapons: Gun2 stays unused
        // and the player keeps Gun.
        Find<Rigidbody2D>("Gun2").position = Parts("Player").spineLower.position;
        Run("wait 0.1");
        Assert.False(Find<Automatic>("Gun2").used);
        Assert.Same(Find<Automatic>("Gun"), weapons.weapon);
    }

    [Fact]
    public void GunsWaitTwoSecondsThenFireAtTheirRate()
    {
        EnterRound();
        Rigidbody2D gun = Find<Rigidbody2D>("Gun2");
        // Within the round's first 2 s, a gun touching the bot's hand is not taken.
        gun.position = Parts("Bot3").rightHandLower.position;
        Run("wait 0.5");
        Assert.False(gun.GetComponent<Weapon>().used);

        // After 2 s in total the same contact gives Bot3 the gun.
        Run("wait 1.5");
        gun.position = Parts("Bot3").rightHandLower.position;
        Run("wait 0.1");
        Assert.Same(gun.GetComponent<Weapon>(), Find<CharacterWeapons>("Bot3").weapon);
        // Three more flashes in 0.9 s of holding pin down the firing rate.
        int shots = Find<ParticleSystem>("Gun2Flash").playCount;
        Run("wait 0.9");
        Assert.Equal(shots + 3, Find<ParticleSystem>("Gun2Flash").playCount);

        Transform gunTransform = gun.transform;
        gun.GetComponent<Automatic>().Shoot();
        // A gun flipped by a negative x scale fires along -right, so the expected heading follows
        // the sign of localScale.x.
        Vector3 flight = gunTransform.localScale.x > 0 ? gunTransform.right : -gunTransform.right;
        Assert.True(Vector3.Distance(flight, NewestBullet().right) < 0.01f);
    }

    [Fact]
    public void StickMovesThePlayerSwingsItsLegsAndPushWaitsForItsFill()
    {
        StartRoundWithStillBots();
        // Holding the stick up for 0.5 s puts the player in motion. The lower left leg's
        // horizontal speed then changes within 0.1 s as the legs swing.
        Run("drag Stick 0 100", "wait 0.5");
        Assert.True(Find<CharacterController>("Player").inMove);
        Rigidbody2D leg = Parts("Player").leftLegLower;
        float swing = leg.velocity.x;
        Run("wait 0.1");
        Assert.NotEqual(swing, leg.velocity.x);
        // While paused, the leg's velocity stays exactly the same over 0.1 s.
        Run("click Pause");
        Vector2 paused = leg.velocity;
        Run("wait 0.1");
        Assert.Equal(paused, leg.velocity);
        Run("click Resume");

        // After 1.5 s of fill, Push with the stick held left throws the upper spine more than one
        // unit left within 0.1 s. It also drops the fill below 0.1. A second press right after
        // leaves pushDelay above 0.1.
        Run("wait 1.5", "drag Stick -100 0");
        float x = Parts("Player").spineUpper.position.x;
        Run("click Push", "wait 0.1");
        Assert.True(Parts("Player").spineUpper.position.x < x - 1);
        Assert.True(Find<UnityEngine.UI.Image>("PushFill").fillAmount < 0.1f);
        Run("click Push");
        Assert.True(Find<CharacterController>("Player").pushDelay > 0.1f);

        Vector3 camera = Find("Main Camera").transform.position;
        // A strong kick to the head must move the camera.
        Parts("Player").head.velocity += new Vector2(80, 0);
        Run("wait 0.1");
        Assert.NotEqual(camera, Find("Main Camera").transform.position);
    }

    [Fact]
    public void JumpWorksOnceUntilABodyPartTouchesTheWorld()
    {
        StartRoundWithStillBots();
        Rigidbody2D head = Parts("Player").head;
        CharacterController player = Find<CharacterController>("Player");
        // The first Space gives the head an upward speed above 5 and clears allowJump. A second
        // Space 0.6 s later, still in the air, does nothing. Once a part touches the world again,
        // allowJump returns, and the Jump button uses it up the same way.
        Run("wait 0.5", "key Space");
        Assert.False(player.allowJump);
        Assert.True(head.velocity.y > 5);
        Run("wait 0.6", "key Space");
        Assert.False(player.allowJump);
        Assert.True(head.velocity.y < 5);
        Run("wait 3.5");
        Assert.True(player.allowJump);
        Assert.InRange(head.position.y, 2.5f, 5f);
        Run("click Jump");
        Assert.False(player.allowJump);
    }

    [Fact]
    public void BulletsDamageCharactersOrMakeSparksAndReturnToThePool()
    {
        EnterRound();
        // One bullet flies at Bot1's upper spine from 2 units to its left at 40 units per second.
        // The other flies straight down onto the ground at x -15.
        var prefab = (GameObject)Resources.Load("Weapons/Bullet");
        GameObject atBot = PoolManager.SpawnObject(prefab);
        atBot.transform.position = Parts("Bot1").spineUpper.position + new Vector2(-2, 0);
        atBot.GetComponent<Rigidbody2D>().velocity = new Vector2(40, 0);
        GameObject atGround = PoolManager.SpawnObject(prefab);
        atGround.transform.position = new Vector3(-15, 1, 0);
        atGround.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -40);
        Run("wait 0.2");

        // Within 0.2 s the hit costs Bot1 25 of 200 health, leaving 175. Both bullets are back in
        // the pool. The bot hit leaves one blood effect and the ground hit one sparks effect.
        Assert.Equal(175, Find<CharacterParams>("Bot1").health);
        Assert.False(atBot.activeSelf);
        Assert.False(atGround.activeSelf);
        Assert.Equal(1, ActiveCopies("Sparks(Clone)"));
        Assert.Equal(1, ActiveCopies("LQBlood(Clone)"));
        // The pool hands out the same returned bullet again, and the sparks are gone after about 2
        // s.
        Assert.Same(atBot, PoolManager.SpawnObject(prefab));
        Run("wait 2.1");
        Assert.Equal(0, ActiveCopies("Sparks(Clone)"));

        // With effects off, a ground hit still returns the bullet but makes no sparks.
        GameSettings.Instance.effects = false;
        atBot.transform.position = new Vector3(-15, 1, 0);
        atBot.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -40);
        Run("wait 0.2");
        Assert.False(atBot.activeSelf);
        Assert.Equal(0, ActiveCopies("Sparks(Clone)"));
    }

    [Fact]
    public void AFastHitFromADamagingLayerTakesOneHealthAndFlashesRed()
    {
        EnterRound();
        Run("wait 1");
        Color color = Find<CharacterColor>("Bot1").characterColor;
        // The Chaser dropped 1.2 units above Bot1's head at 30 units per second costs exactly one
        // health, 200 to 199.
        Rigidbody2D chaser = Find("Chaser").GetComponentInChildren<Rigidbody2D>();
        chaser.position = Parts("Bot1").head.position + new Vector2(0, 1.2f);
        chaser.velocity = new Vector2(0, -30);
        Run("wait 0.02");
        Assert.Equal(199, Find<CharacterParams>("Bot1").health);
        chaser.position = new Vector2(-15, 8);
        Run("wait 0.02");
        // A second identical hit 0.04 s later does not lower health again. The head sprite is
        // tinted red by then, and it eases back to the bot's colour within 2.5 s.
        chaser.position = Parts("Bot1").head.position + new Vector2(0, 1.2f);
        chaser.velocity = new Vector2(0, -30);
        Run("wait 0.02");
        Assert.Equal(199, Find<CharacterParams>("Bot1").health);
        SpriteRenderer head = Parts("Bot1").head.GetComponent<SpriteRenderer>();
        Assert.True(head.color.r > 0.9f && head.color.g < 0.2f && head.color.b < 0.2f);
        Run("wait 2.5");
        Assert.True(Vector3.Distance(new Vector3(head.color.r, head.color.g, head.color.b), new Vector3(color.r, color.g, color.b)) < 0.05f);
    }

    [Fact]
    public void KillerZoneKillsAndDropsTheGunWhileTheHarmfulZoneTakesForty()
    {
        EnterRound();
        Run("wait 2.1");
        Rigidbody2D gun = Find<Rigidbody2D>("Gun2");
        gun.position = Parts("Bot3").rightHandLower.position;
        Run("wait 0.1");
        Assert.Same(gun.GetComponent<Weapon>(), Find<CharacterWeapons>("Bot3").weapon);

        // Moving Bot3 eight units down puts it in the killer zone. Within 0.04 s it is dead, its
        // name reads dead in red, and its controller and every BodyPart are disabled. Its gun is
        // unparented and marked unused.
        Move("Bot3", new Vector2(0, -8));
        Run("wait 0.04");
        Assert.True(Find<CharacterParams>("Bot3").isDeath);
        Assert.Equal("dead", Find<TextMesh>("Bot3Name").text);
        Assert.Equal(Color.red, Find<TextMesh>("Bot3Name").color);
        Assert.False(Find<CharacterController>("Bot3").enabled);
        Assert.All(Find("Bot3").GetComponentsInChildren<BodyPart>(), p => Assert.False(p.enabled));
        Assert.Null(gun.transform.parent);
        Assert.False(gun.GetComponent<Weapon>().used);

        // The offset places Bot2's head 0.1 below the HarmfulZone's centre. One touch takes 40
        // health, 200 to 160, and throws the head upward.
        Move("Bot2", (Vector2)Find("HarmfulZone").transform.position + new Vector2(0, -0.1f) - Parts("Bot2").head.position);
        Run("wait 0.02");
        Assert.Equal(160, Find<CharacterParams>("Bot2").health);
        Assert.True(Parts("Bot2").head.velocity.y > 0);
    }

    [Fact]
    public void TurretAimsAtTheNearestLivingHeadAndFiresOnlyInTheRound()
    {
        EnterRound();
        Run("wait 2");
        Transform turret = Find("Turret").transform;
        // At 2 s the turret's down axis points at Bot1's head, but it has not fired yet. After 4.6
        // s in total, past the countdown, it has fired.
        Vector3 toBot1 = (Parts("Bot1").head.transform.position - turret.position).normalized;
        Assert.True(Vector3.Distance(-turret.up, toBot1) < 0.05f);
        Assert.Equal(0, Find<ParticleSystem>("TurretFlash").playCount);

        Run("wait 2.6");
        Assert.True(Find<ParticleSystem>("TurretFlash").playCount > 0);
        // A bullet fired now flies along the muzzle's -up.
        Find<Turret>("Turret").Shoot();
        Assert.True(Vector3.Distance(-Find("TurretMuzzle").transform.up, NewestBullet().right) < 0.01f);
    }

    [Fact]
    public void HeadIsHeldOffTheGroundAndDownForcePullsAPartDown()
    {
        EnterRound();
        Run("wait 2");
        // Bot2's head stays 2.5 to 5 units high. Setting downForce on the upper spine lowers that
        // part by more than 0.05 within 0.3 s.
        Assert.InRange(Parts("Bot2").head.position.y, 2.5f, 5f);
        Find<BodyPart>("Bot2SpineUpper").downForce = true;
        float y = Parts("Bot2").spineUpper.position.y;
        Run("wait 0.3");
        Assert.True(Parts("Bot2").spineUpper.position.y < y - 0.05f);
    }
}
