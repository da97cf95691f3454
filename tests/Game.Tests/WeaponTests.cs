/*
 * Checks each weapon and super power of the 360° gameplay scene by issuing commands, spawning
 * ghosts at set positions and reading objects, UI text and log lines. Arm opens the scene and
 * switches weapon, then tests fire and measure pellets, bazooka balls, grenades, the sound blaster
 * stream and the coins a kill drops. The power tests read the charge images to check how charge
 * grows with time and kills, and that using a full charge pauses time and cuts to another camera.
 * All collects every scene object with an exact name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayTests;

public class WeaponTests : GameTest
{
    static GameObject[] All(string name) { return Engine.Objects().Where(g => g.name == name).ToArray(); }

    // Opens the 360° game with a gyroscope and changes to a weapon.
    void Arm(int weapon)
    {
        Open("Gameplay", "--gyro");
        // 0.4 s is enough for the swap to finish: the first test still finds the pistol at 0.3 s
        // and only the shutgun 0.1 s later.
        Run("wait 0.1", "tap ChangeWeapon" + weapon, "wait 0.4");
    }

    [Fact]
    public void ChangingToTheShutgunSwapsTheWeaponAfterItsAnimationAndFiresEveryPelletInTheSpread()
    {
        Open("Gameplay", "--gyro");
        Run("wait 0.1", "tap ChangeWeapon1", "wait 0.3");
        Assert.True(Find<Animator>("WeaponHolder").Triggered("Change"));
        Assert.NotNull(GameObject.Find("Pistol(Clone)"));
        Run("wait 0.1");
        Transform holder = GameObject.Find("WeaponHolder").transform;
        Assert.Equal(new[] { "Shutgun(Clone)" }, holder.Cast<Transform>().Select(t => t.name));
        Run("look 0 0", "press Shoot", "wait 0.02", "release Shoot");
        Vector3 aim = GameObject.Find("BulletSpawn").transform.forward;
        GameObject[] pellets = All("Pellet(Clone)");
        Assert.Equal(8, pellets.Length);
        // The angle between each pellet and the aim comes from acos of their dot product and must
        // stay within 10°, with a small margin for rounding.
        Assert.All(pellets, p => Assert.InRange(System.MathF.Acos(Vector3.Dot(aim, p.transform.forward)) * Mathf.Rad2Deg, 0f, 10.01f));
        // More than one distinct x shows the pellets spread rather than sharing one direction.
        Assert.True(pellets.Select(p => p.transform.forward.x).Distinct().Count() > 1);
        Assert.Contains("audio: shutgun", output.ToString());
    }

    [Fact]
    public void PickingTheWeaponAlreadyHeldKeepsItWithoutTheChangeAnimation()
    {
        Open("Gameplay", "--gyro");
        Run("wait 0.1");
        GameObject pistol = GameObject.Find("Pistol(Clone)");
        Run("tap ChangeWeapon0", "wait 0.6");
        Assert.False(Find<Animator>("WeaponHolder").Triggered("Change"));
        Assert.Equal(pistol, GameObject.Find("Pistol(Clone)"));
    }

    [Fact]
    public void PelletsHittingAGhostTogetherKillItOnceForOneScoreAndThreeCoins()
    {
        // A fixed seed makes the pellet spread the same on every run.
        Random.InitState(1);
        Arm(1);
        Ghost(0, 0, 5);
        Run("look 0 0", "press Shoot", "wait 0.1", "release Shoot", "wait 0.5");
        Assert.Null(GameObject.Find("Ghost(Clone)"));
        Assert.Equal("1", Find<Text>("ScoreTxt").text);
        // Several pellets land, yet only one death sound, one point and three coins follow.
        Assert.Equal(1, Count(output.ToString(), "audio: ghost_dead_1"));
        Assert.Equal("3", Find<Text>("CoinTxt").text);
    }

    [Fact]
    public void TheBazookaFiresItsFrontBallRefillsTheQueueAndItsBlastTakesTheGhostsAround()
    {
        Arm(2);
        Ghost(0, 0, 12);
        Ghost(4, 0, 12);
        GameObject far = Ghost(0, 0, -20);
        Transform[] slots = { GameObject.Find("ShootPos").transform, GameObject.Find("InitialPos").transform, GameObject.Find("PreInitialPos").transform };
        // Single matches exactly one ball to each slot position, recording the queue order front
        // to back.
        GameObject[] queue = slots.Select(s => All("Ball(Clone)").Single(b => b.transform.position == s.position)).ToArray();
        Run("look Ghost(Clone)", "wait 0.5", "press Shoot", "wait 0.05", "release Shoot");
        Assert.Contains("audio: ball_shoot", output.ToString());
        Assert.NotEqual(slots[0].position, queue[0].transform.position);
        Run("wait 0.5");
        Assert.True(queue[0] == null);
        Assert.NotNull(GameObject.Find("BallExplotion(Clone)"));
        // After the shot each ball moves up one slot and a new ball fills the last one, so there
        // are still three.
        Assert.Equal(slots[0].position, queue[1].transform.position);
        Assert.Equal(slots[1].position, queue[2].transform.position);
        Assert.Equal(3, All("Ball(Clone)").Length);
        Assert.Equal(slots[2].position, All("Ball(Clone)").Last().transform.position);
        // The blast removes both nearby ghosts, so the score is 2 and only the ghost 20 units
        // behind is left.
        Assert.Equal(new[] { far }, All("Ghost(Clone)"));
        Assert.Equal("2", Find<Text>("ScoreTxt").text);
    }

    [Fact]
    public void AGreanadeSticksToTheGhostItHitsAndAfterFiveSecondsPushesTheBodiesAround()
    {
        Arm(3);
        GameObject hit = Ghost(0, 0, 20), near = Ghost(6, 0, 20);
        Run("look 0 0", "wait 0.5", "press Shoot", "wait 0.05", "release Shoot", "wait 1");
        GameObject greanade = GameObject.Find("Greanade(Clone)");
        Assert.Equal(hit.transform, greanade.transform.parent);
        // About 4.8 s after firing the grenade is still there; 0.4 s later it has exploded.
        Run("wait 3.8");
        Assert.NotNull(greanade);
        // Distances from the origin, so a larger value afterwards means the blast pushed that body
        // away.
        float[] before = { hit.transform.position.magnitude, near.transform.position.magnitude };
        Run("wait 0.4");
        Assert.True(greanade == null);
        Assert.NotNull(GameObject.Find("GreanadeExplotion(Clone)"));
        Assert.True(hit.transform.position.magnitude > before[0] && near.transform.position.magnitude > before[1]);
    }

    [Fact]
    public void TheSoundBlasterStreamsWhileHeldDamagingTheGhostInItsPathAndStopsOnRelease()
    {
        Arm(4);
        GameObject ghost = Ghost(0, 0, 12);
        Run("look Ghost(Clone)", "wait 0.5", "press Shoot", "wait 0.5");
        Assert.True(Find<ParticleSystem>("SoundBlasterParticle").isPlaying);
        Assert.Contains("audio: sound_blaster", output.ToString());
        Assert.NotNull(GameObject.Find("GhostHit(Clone)"));
        Run("wait 1.5");
        Assert.True(ghost == null);
        Assert.Equal("1", Find<Text>("ScoreTxt").text);
        Run("release Shoot", "wait 0.1");
        Assert.False(Find<ParticleSystem>("SoundBlasterParticle").isPlaying);
    }

    [Fact]
    public void PowerChargesFillWithTimeAndKillsAndAnAtomicBlastAfterTheCutAwayBlowsUpTheGhosts()
    {
        Open("Gameplay", "--gyro");
        Run("wait 10");
        // After 10 s, charge 0 is at 0.5 and charge 1 at 0.33, compared to two decimal places.
        Assert.Equal(0.5f, Find<Image>("SuperPowerUpImg0").fillAmount, 2);
        Assert.Equal(0.33f, Find<Image>("SuperPowerUpImg1").fillAmount, 2);
        Run("tap SuperPower0", "wait 1.1");
        // An unfilled power does nothing when tapped.
        Assert.Null(GameObject.Find("AtomicBlast(Clone)"));
        ShootDown();
        int kills = int.Parse(Find<Text>("ScoreTxt").text);
        Assert.True(kills > 0);
        // Charge equals (0.5 × time + kills) / 10; at 12 s with 2 kills this gives (6 + 2) / 10 =
        // 0.8.
        Assert.Equal((0.5f * Time.time + kills) / 10f, Find<Image>("SuperPowerUpImg0").fillAmount, 0.01f);
        while (Find<Text>("SuperPowerUpNumber0").text == "0") Run("wait 0.1");
        // Setting that formula to 1 gives full charge at 20 − 2 × kills seconds, so 16 s with 2
        // kills.
        Assert.InRange(Time.time, 20f - 2f * kills - 0.1f, 20f - 2f * kills + 0.1f);
        // Three alpha samples 0.2 s apart all differ, showing the full charge's background blinks.
        float[] blink = Enumerable.Range(0, 3).Select(i => { Run("wait 0.2"); return Find<Image>("SuperBG0").color.a; }).ToArray();
        Assert.Equal(3, blink.Distinct().Count());
        GameObject[] ghosts = All("Ghost(Clone)");
        Assert.NotEmpty(ghosts);
        Run("tap SuperPower0", "wait 0.5");
        // During the cut-away time is stopped and the power camera replaces the player's.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find<Camera>("PowerViewCamera").enabled && !Find<Camera>("Player").enabled);
        Assert.Equal("0", Find<Text>("SuperPowerUpNumber0").text);
        Assert.Equal(0f, Find<Image>("SuperBG0").color.a);
        Run("wait 0.6");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("AtomicBlast(Clone)"));
        Assert.Contains("audio: explotion", output.ToString());
        Run("wait 3");
        Assert.All(ghosts, g => Assert.True(g == null));
        // At least every counted ghost adds a point, on top of the earlier kills.
        Assert.True(int.Parse(Find<Text>("ScoreTxt").text) >= kills + ghosts.Length);
        Assert.True(Find<Camera>("Player").enabled);
    }

    [Fact]
    public void APlasmaFreezeStopsTheGhostsItReachesForFiveSeconds()
    {
        Open("Gameplay", "--gyro");
        Run("wait 0.1");
        while (Find<Text>("SuperPowerUpNumber1").text == "0") Run("wait 0.1", "look Ghost(Clone)", "press Shoot");
        Run("release Shoot");
        GameObject ghost = Ghost(0, 0, 10);
        Run("tap SuperPower1", "wait 1.5");
        Assert.Contains("audio: freeze", output.ToString());
        // Position taken after 1.5 s; it stays the same 4 s later and changes within another
        // second.
        Vector3 at = ghost.transform.position;
        Run("wait 4");
        Assert.Equal(at, ghost.transform.position);
        Run("wait 1");
        Assert.NotEqual(at, ghost.transform.position);
    }

    [Fact]
    public void AKilledGhostGivesThreeCoinsThatRiseAreCountedAndVanish()
    {
        Open("Gameplay", "--gyro");
        Run("wait 0.1");
        Ghost(0, 0, 15);
        ShootDown();
        Vector3 died = GameObject.Find("GhostDeath(Clone)").transform.position;
        Run("wait 0.3");
        GameObject[] coins = All("Coin(Clone)");
        Assert.Equal(3, coins.Length);
        Assert.Equal("3", Find<Text>("CoinTxt").text);
        Assert.All(coins, c => Assert.True(c.transform.position.y > died.y));
        // By 0.3 s the coin spawner has already removed itself.
        Assert.Null(GameObject.Find("CoinSpawner(Clone)"));
        Run("wait 0.8");
        // The coins vanish within 1.1 s, but the coin count keeps the 3 they added.
        Assert.All(coins, c => Assert.True(c == null));
        Assert.Equal("3", Find<Text>("CoinTxt").text);
    }
}
