/*
 * Drives the VR mode of the game through scripted gaze, tap and wait commands and checks what the
 * scene, logs and saved preferences show afterwards. Tests either open the menu and press its VR
 * button, or call OpenVR to jump straight into GameplayVR. Gaze timing is read from the pointer
 * image's fill amount and from counts of log lines such as "audio: laser_shoot". Surround spawns
 * ghosts around the player so that a round ends with the lost panel.
 */
using System.Linq;
using MeshDistortLite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;
using static GameplayTests;

public class VRTests : GameTest
{
    // Opens a scene as the menu's VR button leaves things: a gyroscope and VR_GAME 1.
    void OpenVR(string scene)
    {
        Start("--gyro");
        PlayerPrefs.SetInt("VR_GAME", 1);
        Engine.LoadNow(Engine.scenes.FindIndex(s => s.Key == scene));
        Run("wait 0.1");
    }

    /// <summary>
    /// Spawns five ghosts, one per listed direction scaled by 4, so (0, 0.5, -1) becomes a ghost at
    /// (0, 2, -4); the tests call it right before waiting for the lost panel.
    /// </summary>
    static void Surround() { foreach (Vector3 at in new[] { Vector3.back, Vector3.left, Vector3.up, Vector3.down, new Vector3(0, 0.5f, -1) }) Ghost(at.x * 4, at.y * 4, at.z * 4); }

    [Fact]
    public void InVRTheIntroShowsItsGazeTargetsAndGazingAtPlayStartsTheRoomThenGameplayVR()
    {
        XRSettings.loadedDeviceName = "cardboard";
        Open("Menu", "--gyro");
        Run("wait 0.1", "tap PlayVRBtn", "wait 0.1");
        // In VR the play button keeps no Button component, so it can only be triggered by gaze.
        Assert.Null(GameObject.Find("PlayBtn").GetComponent<Button>());
        Assert.Equal(5, Engine.Objects().Count(g => g.name == "Weapon"));
        Transform arrow = GameObject.Find("Arrow").transform, play = GameObject.Find("PlayBtn").transform;
        // Both vectors are unit length, so a distance under 1e-4 means the arrow faces the play
        // button.
        Assert.True(Vector3.Distance((arrow.position - play.position).normalized, arrow.forward) < 1e-4f);
        Run("look PlayBtn", "wait 0.75");
        // After 0.75 s of gaze the fill sits between 0.45 and 0.6; another 0.8 s (1.55 s in all)
        // is enough to trigger the button.
        Assert.InRange(Find<Image>("RaycastPointerImage").fillAmount, 0.45f, 0.6f);
        Run("wait 0.8");
        Assert.Null(GameObject.Find("PlayBtn"));
        Assert.Null(GameObject.Find("Arrow"));
        Assert.Contains("audio: button_click", output.ToString());
        Assert.True(Find<Distort>("Room").enabled);
        Run("wait 2.1");
        Assert.Equal("GameplayVR", SceneManager.GetActiveScene().name);
        Assert.Equal("None", XRSettings.loadedDeviceName);
    }

    [Fact]
    public void AGhostInSightIsShotAfterAFifthOfASecondOfGazeUntilTheGazeMeetsAnotherCollider()
    {
        OpenVR("GameplayVR");
        GameObject ghost = Ghost(20, 0, 0);
        // Looking away first and then at the ghost at (20, 0, 0) starts a fresh gaze on it.
        Run("look 180 0", "wait 0.05", "look 90 0", "wait 0.1");
        Assert.InRange(Find<Image>("RaycastPointerImage").fillAmount, 0.3f, 0.6f);
        Assert.Equal(0, Count(output.ToString(), "audio: laser_shoot"));
        Run("wait 0.15");
        Assert.Equal(1, Count(output.ToString(), "audio: laser_shoot"));
        Run("wait 1.5");
        // Compared with == so that Unity's equality treats the destroyed ghost as null;
        // Assert.Null would see a live C# reference.
        Assert.True(ghost == null);
        Assert.Equal("1", Find<Text>("ScoreTxt").text);
        // The gaze moves to the dropped coin, a different collider, so the shot count must stop
        // rising.
        Run("wait 0.1", "look Coin(Clone)", "wait 0.1");
        int shots = Count(output.ToString(), "audio: laser_shoot");
        Run("wait 1");
        Assert.Equal(shots, Count(output.ToString(), "audio: laser_shoot"));
        Assert.Contains("boton soltado", output.ToString());

        // Gazing from a ghost at the empty sky releases the trigger too.
        Ghost(20, 0, 0);
        Run("look 90 0", "wait 0.3", "look 0 -80", "wait 0.1");
        shots = Count(output.ToString(), "audio: laser_shoot");
        Run("wait 1");
        Assert.Equal(shots, Count(output.ToString(), "audio: laser_shoot"));
    }

    [Fact]
    public void GazeChangesWeaponAndOnLossThePanelStandsInFrontWhereRestartReloads()
    {
        OpenVR("GameplayVR");
        // Fill is close to empty at 1.55 s, and 0.4 s later the pistol has been swapped for the
        // bazooka.
        Run("look 0 36.87", "wait 1.55");
        Assert.InRange(Find<Image>("RaycastPointerImage").fillAmount, 0.001f, 0.05f);
        Run("wait 0.4");
        Assert.NotNull(GameObject.Find("Bazooka(Clone)"));
        Assert.Null(GameObject.Find("Pistol(Clone)"));
        // The greanade weapon's VR shot flies where the weapon aims.
        Run("look 26.57 33.85", "wait 2");
        Ghost(20, 0, 0);
        Run("look 90 0", "wait 0.25");
        // A normalized x above 0.9 means the shot heads toward +x, where the ghost stands at (20,
        // 0, 0).
        Assert.True(GameObject.Find("Greanade(Clone)").GetComponent<Rigidbody>().velocity.normalized.x > 0.9f);
        Run("look 0 -80");
        Surround();
        Run("wait 1.1");
        // The lost panel is placed at this exact point in front of the player.
        Assert.Equal(new Vector3(0, -1.5f, 9), GameObject.Find("LostUI").transform.position);
        Assert.Equal("0", Find<TextMesh>("FinalScore3DTxt").text);
        // The reference is taken before restarting; reading null afterwards proves the reload
        // destroyed the old manager.
        GameObject manager = GameObject.Find("GameManager");
        Run("look RestartBtn", "wait 1.7");
        Assert.Equal("GameplayVR", SceneManager.GetActiveScene().name);
        Assert.True(manager == null);
        Assert.Contains("analytics: VR_STANDALONE_REINICIAR", output.ToString());
    }

    [Fact]
    public void InVRPowersChargeByKillsOnlyTheMaxScoreIsKeptApartAndQuitOpensTheMenu()
    {
        Start();
        // Stored before entering VR so the test can show the VR best score is saved under its own
        // key and leaves this one at 5.
        PlayerPrefs.SetInt("MAX_SCORE_360", 5);
        OpenVR("GameplayVR");
        Run("wait 3");
        // Three seconds in VR add no charge, so here charge comes only from kills: one kill gives
        // 0.1.
        Assert.Equal(0f, Find<Image>("SuperPowerUpImg0").fillAmount);
        Ghost(20, 0, 0);
        Run("look 90 0", "wait 2");
        Assert.Equal("1", Find<Text>("ScoreTxt").text);
        Assert.Equal(0.1f, Find<Image>("SuperPowerUpImg0").fillAmount, 0.001f);
        Run("tap Pause");
        // Pausing freezes time by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);
        Run("tap Resume");
        Surround();
        Run("wait 1.1");
        Assert.Equal("1", Find<TextMesh>("FinalScore3DTxt").text);
        Assert.Equal("max score: 1", Find<TextMesh>("MaxScoreMesh").text);
        Assert.Equal(1, PlayerPrefs.GetInt("MAX_SCORE_VR"));
        Assert.Equal(5, PlayerPrefs.GetInt("MAX_SCORE_360"));
        Run("look QuitBtn", "wait 1.7");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Every event is logged with the VR_STANDALONE_ prefix.
        foreach (string e in new[] { "PAUSA", "RESUMIR", "FINAL {SCORE=1", "SALIR" }) Assert.Contains("analytics: VR_STANDALONE_" + e, output.ToString());
    }
}
