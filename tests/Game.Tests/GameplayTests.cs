/*
 * Gameplay tests drive the running program through Play's text commands (wait, tap, look, press,
 * release, drag) after Open starts a scene, then read objects by name, the captured console lines
 * beginning "audio:" and "analytics:", and PlayerPrefs. Ghost drops an extra ghost from the
 * scene's first prefab into the ghost container, ShootDown aims at and fires on the first ghost
 * found, and Count tallies log lines. Options such as --gyro pick the input mode, which decides
 * whether the NormalRadar object exists.
 */
using System.Collections.Generic;
using System.Linq;
using MeshDistortLite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>A ghost from the scene's own prefab, placed in the ghost container.</summary>
    internal static GameObject Ghost(float x, float y, float z)
    {
        // Reads MainGame.instance, so a Gameplay scene must already be open; the ghost appears at
        // the given world point with no rotation.
        return Object.Instantiate(MainGame.instance.ghosts[0], new Vector3(x, y, z), Quaternion.identity, MainGame.instance.ghostContainer);
    }

    /// <summary>
    /// Counts non-overlapping occurrences: output holding two laser lines splits into three pieces,
    /// giving 2.
    /// </summary>
    internal static int Count(string text, string part) { return text.Split(part).Length - 1; }

    /// <summary>Aims at the first ghost and holds Shoot until it is gone.</summary>
    internal static void ShootDown()
    {
        GameObject target = GameObject.Find("Ghost(Clone)");
        // At most 40 rounds of 0.1 s, ending early once target converts to false, as a destroyed
        // object does.
        for (int i = 0; i < 40 && target; i++) Run("look Ghost(Clone)", "press Shoot", "wait 0.1");
        // Shoot is released even if the ghost outlived the 4 s, so later steps don't keep firing.
        Run("release Shoot");
    }

    [Fact]
    public void TheIntroLightFlickersAndPlayDistortsAndFadesIntoGameplay()
    {
        Open("GameplayIntro");
        // Twenty samples 0.1 s apart: every intensity must lie in 0.45 to 0.54 and more than three
        // distinct values must appear, which is what counts as flicker here.
        HashSet<float> seen = new HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.1");
            seen.Add(Find<Light>("Light").intensity);
        }
        Assert.All(seen, v => Assert.InRange(v, 0.45f, 0.54f));
        Assert.True(seen.Count > 3);
        Run("tap PlayBtn", "wait 1");
        Assert.True(Find<Distort>("Room").enabled && Find<AnimatedDistort>("Room").enabled);
        // One second after the tap the distortion force is about 5 and the black fade is about
        // halfway, alpha near 0.5.
        Assert.InRange(Find<Distort>("Room").distort[0].force, 4.8f, 5.2f);
        Assert.InRange(Find<Image>("BlackBackground").color.a, 0.48f, 0.52f);
        // The scene must still be the intro 1.9 s after the tap and Gameplay by 2.1 s.
        Run("wait 0.9");
        Assert.Equal("GameplayIntro", SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheGyroscopeOrTheJoystickTurnsTheCameraAndItsRadarShows()
    {
        Open("Gameplay", "--gyro");
        // look takes yaw then pitch; the pitch of -20 reads back as 340 because eulerAngles
        // reports angles in [0, 360).
        Run("wait 0.1", "look 90 -20", "wait 0.1");
        Assert.NotNull(GameObject.Find("NormalRadar"));
        Assert.Null(GameObject.Find("JoystickRadar"));
        Vector3 view = GameObject.FindGameObjectWithTag("Player").transform.eulerAngles;
        Assert.Equal(90f, view.y, 1);
        Assert.Equal(340f, view.x, 1);

        Open("Gameplay");
        Run("wait 0.1");
        Assert.Null(GameObject.Find("NormalRadar"));
        Transform eye = GameObject.FindGameObjectWithTag("Player").transform, radar = GameObject.Find("Radar").transform;
        float face = radar.eulerAngles.z;
        // Half a second held 50 px right turns yaw to 60, and it must stay there after release.
        Run("drag Joystick 50 0", "wait 0.5");
        Assert.Equal(60f, eye.eulerAngles.y, 1);
        Run("release Joystick", "wait 0.5");
        Assert.Equal(60f, eye.eulerAngles.y, 1);
        // The radar's z must end 50 below its start, wrapped: Repeat maps a start of 20 to 330.
        Assert.Equal(Mathf.Repeat(face - 50f, 360f), radar.eulerAngles.z, 0);
    }

    [Fact]
    public void TheJoystickIsHeldToItsCircleAndTurnsYawAndPitchUntilReleased()
    {
        Open("Gameplay");
        Run("wait 0.1", "drag Joystick 100 100");
        // The drag of (100, 100) is about 141 px long, so the knob is clamped to radius 50 along
        // the diagonal: x = 50/√2 ≈ 35.355.
        Assert.Equal(50f / Mathf.Sqrt(2f), Find<RectTransform>("JoystickImg").anchoredPosition.x, 3);
        Run("wait 0.25", "release Joystick", "wait 0.25");
        Vector3 view = GameObject.FindGameObjectWithTag("Player").transform.eulerAngles;
        // The float third argument is a tolerance of ±1°, not a digit count: 0.25 s at the clamped
        // diagonal gives about 21.2° of yaw, and the negative pitch reads 360 − 21.2.
        Assert.Equal(21.2f, view.y, 1f);
        Assert.Equal(360f - 21.2f, view.x, 1f);
        // Releasing recentres the knob.
        Assert.Equal(Vector2.zero, Find<RectTransform>("JoystickImg").anchoredPosition);
    }

    [Fact]
    public void WavesSpawnGhostsFarOutThatFlyInAndTheNextWaveHasThreeMore()
    {
        // Seeds Random before the scene starts so its spawns come from a fixed sequence.
        Random.InitState(8);
        Open("Gameplay", "--gyro");
        Transform container = GameObject.Find("GhostContainer").transform;
        List<GameObject> seen = new List<GameObject>();
        List<float> spawned = new List<float>();
        Run("wait 0.05");
        while (Find<Text>("WaveBar").text != "3")
        {
            // Iterating the container walks a copy of its children, so ghosts destroyed during the
            // waits below don't disturb the loop.
            foreach (Transform g in container)
                if (!seen.Contains(g.gameObject))
                {
                    // Every new ghost must appear at least 35 units out horizontally, allowing 0.1
                    // for rounding.
                    Assert.True(new Vector2(g.position.x, g.position.z).magnitude >= 35f - 0.1f);
                    seen.Add(g.gameObject);
                    spawned.Add(Time.time);
                    float far = g.position.magnitude;
                    // The first ghost must be 2 units closer after one second.
                    if (seen.Count == 1) { Run("wait 1"); Assert.Equal(far - 2f, g.position.magnitude, 1); }
                }
            // Once all ten first-wave ghosts are seen and gone, the wave bar must read 2 within
            // 0.02 s.
            if (seen.Count == 10 && container.childCount == 0) { Run("wait 0.02"); Assert.Equal("2", Find<Text>("WaveBar").text); }
            if (container.childCount > 0) Run("look Ghost(Clone)", "press Shoot");
            Run("wait 0.05");
        }
        // Ten ghosts in wave one plus thirteen in wave two, each shot, so the score is 23.
        Assert.Equal(10 + 13, seen.Count);
        Assert.Equal("23", Find<Text>("ScoreTxt").text);
        // Index 0 is left out: ghosts 1 to 9 give 8 gaps averaging about 2 s, and ghosts 10 to 22
        // give 12 gaps averaging about 1.9 s.
        Assert.InRange((spawned[9] - spawned[1]) / 8, 1.98f, 2.05f);
        Assert.InRange((spawned[22] - spawned[10]) / 12, 1.88f, 1.95f);
    }

    [Fact]
    public void HoldingShootFiresBoltsAtTheAimedGhostWhichTakesDamageAndDiesOnce()
    {
        Open("Gameplay", "--gyro");
        Ghost(0, 0, 20);
        // The ghost 20 units straight ahead is aimed at, then Shoot is held: two shots are heard
        // within 0.3 s and four after another 0.7 s.
        Run("wait 0.1", "look Ghost(Clone)", "wait 0.3", "press Shoot", "wait 0.3");
        Assert.Equal(2, Count(output.ToString(), "audio: laser_shoot"));
        Assert.Equal("Bullet", GameObject.Find("Laser(Clone)").tag);
        Assert.NotNull(GameObject.Find("GhostHit(Clone)"));
        // After the first hits, Primero must read 7 in yellow and Segundo 5.
        Assert.Equal("7", Find<Text>("Primero").text);
        Assert.Equal("5", Find<Text>("Segundo").text);
        Assert.Equal(Color.yellow, Find<Text>("Primero").color);
        Run("wait 0.7");
        Assert.Equal(4, Count(output.ToString(), "audio: laser_shoot"));
        Assert.Null(GameObject.Find("Ghost(Clone)"));
        Assert.Equal("1", Find<Text>("ScoreTxt").text);
        // The ForceBar fill is 0.6 after this single kill.
        Assert.Equal(0.6f, Find<Image>("ForceBar").fillAmount, 3);
        Assert.NotNull(GameObject.Find("GhostDeath(Clone)"));
        // Exactly one death sound shows the ghost died once despite the further shots.
        Assert.Equal(1, Count(output.ToString(), "audio: ghost_dead_1"));
    }

    [Fact]
    public void GhostsReachingThePlayerTakeFearUntilTheLostScreenShowsTheScoresKeptAcrossRuns()
    {
        // Both runs share the test's prefs file, so the max score from run 1 is still there in run
        // 2.
        for (int run = 1; run <= 2; run++)
        {
            Open("Gameplay", "--gyro");
            Run("wait 0.1");
            // Only run 1 kills a ghost, scoring 1; run 2 scores 0.
            if (run == 1) { Ghost(0, 0, 15); ShootDown(); }
            float fear = Find<Image>("ForceBar").fillAmount;
            Ghost(0, 0, 4);
            Run("wait 1.1");
            // A ghost 4 units away reaches the player within 1.1 s and takes 0.15 off the bar; the
            // panel flash is gone 0.3 s later.
            Assert.Equal(fear - 0.15f, Find<Image>("ForceBar").fillAmount, 3);
            Assert.True(Find<Image>("FearBGPanel").color.a > 0f);
            Run("wait 0.3");
            Assert.Equal(0f, Find<Image>("FearBGPanel").color.a);
            // Four more ghosts 4 units away on four sides must end the run within 1.1 s.
            foreach (Vector3 at in new[] { Vector3.back, Vector3.left, Vector3.right, Vector3.up })
                Ghost(at.x * 4, at.y * 4, at.z * 4);
            Run("wait 1.1");
            Assert.Null(GameObject.Find("GameplayUI"));
            Assert.NotNull(GameObject.Find("LostUI"));
            Assert.Equal(run == 1 ? "1" : "0", Find<Text>("FinalScoreTxt").text);
            Assert.Equal("max score: 1", Find<Text>("MaxScoreTxt").text);
            Assert.Equal(0, GameObject.Find("GhostContainer").transform.childCount);
            // The final analytics score is 1 in run 1 and 0 in run 2.
            Assert.Contains("analytics: NOVR_STANDALONE_FINAL {SCORE=" + (2 - run), output.ToString());
        }
        Assert.Equal(1, PlayerPrefs.GetInt("MAX_SCORE_360"));
    }

    [Fact]
    public void PauseStopsTimeResumeRestartsItRestartReloadsAndExitOpensTheMenu()
    {
        Open("Gameplay");
        // While paused, 3 s of waiting spawn no ghost and timeScale stays 0.
        Run("wait 0.1", "tap Pause", "wait 3");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseUI"));
        Assert.Null(GameObject.Find("Ghost(Clone)"));
        Run("tap Resume", "wait 2");
        Assert.Equal(1f, Time.timeScale);
        // A second Pause tap acts as resume.
        Run("tap Pause", "tap Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseUI"));
        Assert.NotNull(GameObject.Find("Ghost(Clone)"));
        GameObject manager = GameObject.Find("GameManager");
        // Restart reloads the scene: the old manager then compares equal to null, as a destroyed
        // object does, time runs again and no ghost is left.
        Run("tap Pause", "tap Restart", "wait 0.1");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.True(manager == null && Time.timeScale == 1f && GameObject.Find("Ghost(Clone)") == null);
        Run("tap Pause", "tap Exit", "wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        // Each pause-menu action logs its own analytics event.
        foreach (string e in new[] { "PAUSA", "RESUMIR", "REINICIAR", "SALIR" }) Assert.Contains("analytics: NOVR_STANDALONE_" + e, output.ToString());
    }

    [Fact]
    public void TheFpsTextShowsTheFrameRate()
    {
        Open("Gameplay");
        Run("wait 0.2");
        Assert.InRange(int.Parse(Find<Text>("FpsText").text), 59, 60);
    }
}
