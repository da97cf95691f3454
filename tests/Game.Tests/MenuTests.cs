/*
 * Menu tests start the program at its splash or open the menu scene, then check splash timing, the
 * quality level picked from the --memory option, menu ghosts that drift and burst when tapped,
 * when the VR button is usable given --gyro and --screen, and what the play buttons store and
 * open. Checks read objects by name, PlayerPrefs, QualitySettings and the captured console lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashLogsTheDeviceFillsItsBarAndOpensTheMenuAfterFiveSeconds()
    {
        // Start without Open, so the splash is the first scene.
        Start("--memory", "800");
        Run("wait 2.5");
        Assert.Contains("memory size: 800", output.ToString());
        Assert.Contains("num de procesadores:", output.ToString());
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // Halfway through the splash the loading bar is about half full.
        Assert.InRange(Find<Image>("LoadingBar").fillAmount, 0.45f, 0.55f);
        // The menu must appear between 4.9 and 5.1 s.
        Run("wait 2.4");
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(2048, 5)]
    [InlineData(512, 1)]
    [InlineData(256, 0)]
    [InlineData(100, 0)]
    public void SplashPicksTheQualityLevelByGraphicsMemory(int memory, int level)
    {
        // Quality settings are engine-wide and carry over between tests, so each case starts from
        // level 5.
        QualitySettings.SetQualityLevel(5);
        Start("--memory", memory.ToString());
        Run("wait 0.1");
        Assert.Equal(level, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void MenuGhostsDriftRightAndVanishAtTheEdge()
    {
        Open("Menu", "--gyro");
        Run("wait 1.1");
        GameObject ghost = GameObject.Find("MenuGhost(Clone)");
        float x = ghost.transform.position.x;
        Run("wait 1");
        // Menu ghosts drift right about 2.5 units per second.
        Assert.InRange(ghost.transform.position.x - x, 2.4f, 2.6f);
        Run("wait 13");
        // Comparing with null is true once the object is destroyed, so this passes whether the
        // ghost is at the edge or already gone.
        Assert.True(ghost.transform.position.x >= 17.9f || ghost == null);
        Run("wait 1");
        Assert.True(ghost == null);
    }

    [Fact]
    public void ATappedMenuGhostBurstsWithBothDeathSounds()
    {
        Open("Menu", "--gyro");
        Run("wait 1.1", "tap MenuGhost(Clone)", "wait 0.1");
        Assert.Null(GameObject.Find("MenuGhost(Clone)"));
        Assert.NotNull(GameObject.Find("GhostBurst1(Clone)"));
        Assert.NotNull(GameObject.Find("GhostBurst2(Clone)"));
        Assert.Contains("audio: ghost_dead_1", output.ToString());
        Assert.Contains("audio: ghost_dead_2", output.ToString());
        Run("wait 1.2");
        // The sound object removes itself within 1.2 s.
        Assert.Null(GameObject.Find("GhostDeadSound(Clone)"));
    }

    [Fact]
    public void WithoutAGyroscopeVRIsOffAndTheNoticeShowsUntilDismissedOnce()
    {
        Open("Menu");
        Run("wait 0.1");
        Assert.False(Find<Button>("PlayVRBtn").interactable);
        Assert.True(Find<Button>("Player1Btn").interactable);
        Run("tap OkNoGyroAvailable", "wait 0.1");
        Assert.Null(GameObject.Find("NoGyroMessage"));
        // Reopening uses the same prefs file; once dismissed, the notice must stay hidden.
        Open("Menu");
        Run("wait 0.1");
        Assert.Null(GameObject.Find("NoGyroMessage"));
        Assert.False(Find<Button>("PlayVRBtn").interactable);
    }

    [Theory]
    [InlineData("1500x1000", false)]
    [InlineData("1550x1000", false)]
    [InlineData("1920x1080", true)]
    public void VRNeedsAScreenWiderThanOnePointFiftyFiveToOne(string screen, bool vr)
    {
        // 1500x1000 is 1.5 and 1550x1000 exactly 1.55, both refused; 1920x1080 is about 1.78, so
        // the ratio must be strictly above 1.55.
        Open("Menu", "--gyro", "--screen", screen);
        Run("wait 0.1");
        Assert.Equal(vr, Find<Button>("PlayVRBtn").interactable);
        Assert.Null(GameObject.Find("NoGyroMessage"));
    }

    [Theory]
    [InlineData("Player1Btn", 0, "MENU_NOVR_STANDALONE_INICIO")]
    [InlineData("PlayVRBtn", 1, "MENU_VR_STANDALONE_INICIO")]
    public void APlayButtonStoresTheModeAndOpensTheIntro(string button, int vr, string analytics)
    {
        Open("Menu", "--gyro");
        Run("wait 0.1", "tap " + button, "wait 0.1");
        // VR_GAME records 0 for one player and 1 for VR.
        Assert.Equal(vr, PlayerPrefs.GetInt("VR_GAME"));
        Assert.Contains("analytics: " + analytics, output.ToString());
        Assert.Equal("GameplayIntro", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TwoPlayersOfflineShowsTheNoInternetMessageAndOkReloadsTheMenu()
    {
        // With --offline the two-player button shows the no-internet message, and OK reloads Menu.
        Open("Menu", "--gyro", "--offline");
        Run("wait 0.1", "tap Player2Btn", "wait 0.1");
        Assert.NotNull(GameObject.Find("NoInternetMessage"));
        Run("tap OkInternet", "wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("NoInternetMessage"));
    }
}
