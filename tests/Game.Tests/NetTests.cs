/*
 * Network tests play one device in this process and imitate the other over loopback: a bare TCP
 * client joining the host, or a TCP listener and UDP packets posing as a host. Each test gets free
 * ports for the game and for discovery, and a prefs file naming the local player Ana. Host and
 * Join set up a two-player game from the menu, and Until pumps frames with short sleeps so socket
 * work can finish. Dispose stops discovery and the network and closes the client before the base
 * class restores the console and deletes the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Two players: the test is device A (the host) in-process with a raw socket as device B, or the reverse.</summary>
public class NetTests : GameTest, IDisposable
{
    /// <summary>
    /// Plays device B by connecting only; Join shows this alone makes the host add a second Player.
    /// </summary>
    readonly TcpClient deviceB = new TcpClient();

    public NetTests()
    {
        // Port 0 in FreePort lets the system pick an unused port, so each test binds its own.
        NetworkManager.defaultPort = FreePort();
        NetworkDiscovery.defaultBroadcastPort = FreePort();
        // Prefs lines are key, tab, value; this names the local player Ana, the winner's name
        // checked later.
        File.WriteAllText(prefs, "PLAYER_NAME\tAna\n");
    }

    /// <summary>
    /// Re-implementing IDisposable makes xUnit call this method; it shuts sockets down first, then
    /// the base Dispose restores the console and deletes the prefs file.
    /// </summary>
    void IDisposable.Dispose()
    {
        CustomNetworkDiscovery.Instance?.StopBroadcast();
        NetworkManager.Shutdown();
        deviceB.Close();
        Dispose();
    }

    static int FreePort()
    {
        using TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        return ((IPEndPoint)l.LocalEndpoint).Port;
    }

    // Frames, with a little real time for the sockets, until done or 5 s of frames.
    static bool Until(Func<bool> done)
    {
        // Up to 300 frames; the result is one final check, so true means the condition held after
        // the last frame.
        for (int i = 0; i < 300 && !done(); i++) { Engine.Frame(); Thread.Sleep(1); }
        return done();
    }

    // Device A creates a game from the menu.
    void Host(params string[] options)
    {
        Open("Menu", options);
        // Player2Btn then StartBroadcasting makes this device the host and loads NetGameplay.
        Run("tap Player2Btn", "tap StartBroadcasting", "wait 0.1");
    }

    // Device B connects to A's port.
    void Join()
    {
        deviceB.Connect(IPAddress.Loopback, NetworkManager.defaultPort);
        // Waits for the host to add a second Player for the raw connection.
        Assert.True(Until(() => GameObject.FindGameObjectsWithTag("Player").Length == 2));
    }

    static void Broadcast(string name)
    {
        using UdpClient udp = new UdpClient();
        byte[] data = Encoding.UTF8.GetBytes(name);
        // A host announcement here is just the device name in UTF-8, sent to the discovery port.
        udp.Send(data, data.Length, "127.0.0.1", NetworkDiscovery.defaultBroadcastPort);
    }

    [Fact]
    public void CreatingAGameHostsAndBroadcastsThenPlayerTwoStartsTheCountdown()
    {
        using UdpClient listen = new UdpClient(new IPEndPoint(IPAddress.Loopback, NetworkDiscovery.defaultBroadcastPort));
        listen.Client.ReceiveTimeout = 5000;
        Host();
        Assert.Equal("NetGameplay", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("StartUI"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        IPEndPoint from = null;
        Assert.Equal(SystemInfo.deviceName, Encoding.UTF8.GetString(listen.Receive(ref from)));

        Join();
        // The join logs player id 1, stops broadcasting and swaps StartUI for the countdown, which
        // ends between 2.9 and 3.1 s.
        Assert.Contains("on server add player, id: 1", output.ToString());
        Assert.False(CustomNetworkDiscovery.Instance.running);
        Assert.Null(GameObject.Find("StartUI"));
        Assert.NotNull(GameObject.Find("CountStartUI"));
        Run("wait 2.9");
        Assert.Null(GameObject.Find("GameplayUI"));
        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("GameplayUI"));
        Assert.Contains("Start Waves", output.ToString());
        Assert.Equal("1", Find<Text>("WaveText").text);
    }

    [Fact]
    public void SearchingListsAHostOnceByNameAndJoiningConnectsToIt()
    {
        using TcpListener hostA = new TcpListener(IPAddress.Loopback, NetworkManager.defaultPort);
        hostA.Start();
        Open("Menu");
        Run("tap Player2Btn", "tap ReceiveBroadcast");
        // Three announcements of one name must give a single list entry.
        for (int i = 0; i < 3; i++) { Broadcast("Phone A"); Run("wait 0.1"); }
        Assert.Equal(1, CustomNetworkDiscovery.Instance.hostList.childCount);
        Assert.Equal("Phone A", Find<Text>("HostName").text);

        // Tapping the entry stops discovery, shows Loading and connects to A's listener.
        Run("tap HostData(Clone)");
        Assert.NotNull(GameObject.Find("Loading"));
        Assert.Null(GameObject.Find("FindPlayers"));
        Assert.False(CustomNetworkDiscovery.Instance.running);
        Assert.True(Until(() => hostA.Pending()));
        using TcpClient b = hostA.AcceptTcpClient();
        // Once A accepts and sends a byte, the client logs its connection while staying on Menu
        // with no Player objects.
        b.GetStream().WriteByte(1);
        Assert.True(Until(() => output.ToString().Contains("un cliente se conecto, id: 1")));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void NetGhostsComeAtPlayersThreeHitsKillAndFearEndsTheGame()
    {
        Host("--gyro");
        Join();
        Run("wait 3");
        // Ghosts come after the 3 s countdown.
        Assert.True(Until(() => GameObject.FindGameObjectWithTag("Ghost") != null));
        Run("wait 0.02");
        GameObject ghost = GameObject.FindGameObjectWithTag("Ghost");
        Vector3 at = ghost.transform.position;
        Assert.Contains(ghost.name, Enumerable.Range(1, 6).Select(i => "NetGhost" + i + "(Clone)"));
        // Each ghost spawns more than 49.9 units out horizontally.
        Assert.True(new Vector2(at.x, at.z).magnitude > 49.9f);
        // A dot above 0.999 means the ghost faces a player within about 2.6 degrees.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Player"), p => Vector3.Dot(ghost.transform.forward, (p.transform.position - at).normalized) > 0.999f);

        // Three aimed taps 1.2 s apart kill it, scoring 1 and leaving the fear bar at 0.65.
        for (int i = 0; i < 3; i++) Run("look " + ghost.name, "wait 0.05", "tap ShootPanel", "wait 1.2");
        Assert.True(ghost == null);
        Assert.Equal("1", Find<Text>("ScorePlayer1Txt").text);
        Image fear = Find<Image>("FearForce");
        Assert.Equal(0.65f, fear.fillAmount, 3);

        // The loop stops at the first drop to 0.6 or less, and the bar must then read 0.5, one
        // step of 0.15 down.
        for (int i = 0; i < 3600 && fear.fillAmount > 0.6f; i++) Engine.Frame();
        Assert.Equal(0.5f, fear.fillAmount, 3);
        // Up to 5400 frames for fear to end the game; Ana wins with 1 and player 2 is listed with
        // 0.
        for (int i = 0; i < 5400 && GameObject.Find("LostUI") == null; i++) Engine.Frame();
        Assert.Equal("Ana", Find<Text>("WinerTxt").text);
        Assert.Equal("1", Find<Text>("FinalScoreWinerTxt").text);
        Assert.Equal("Jugador 2 0 fantasmas", Find<Text>("LooserTxt").text);
        Assert.Contains("analytics: NOVR_ONLINE_FINAL {SCORE_P1=1, SCORE_P2=0,", output.ToString());
    }

    [Fact]
    public void PauseResumeRestartAndQuit()
    {
        Host();
        Join();
        Run("tap PauseBtn");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseUI"));
        Run("tap ResumeBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseUI"));

        NetUI_Manager before = NetUI_Manager.instance;
        Run("tap PauseBtn", "tap RestartBtn", "wait 0.1");
        // Restart destroys the old NetUI_Manager, which then compares equal to null, and creates a
        // new one; both players remain and the countdown restarts.
        Assert.True(before == null && NetUI_Manager.instance != null);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Player").Length);
        Assert.NotNull(GameObject.Find("CountStartUI"));

        Run("tap PauseBtn", "tap QuitBtn", "wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        // After quitting, the host port refuses connections, so the server is down.
        Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, NetworkManager.defaultPort));
    }

    [Fact]
    public void OnlyTheLocalCameraIsOnAndTheJoystickTurnsItAndTheRadar()
    {
        Host();
        Join();
        Run("wait 0.1");
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // The test takes players[0] as the host's own player and players[1] as device B's.
        Camera local = players[0].GetComponentInChildren<Camera>(), remote = players[1].GetComponentInChildren<Camera>();
        Assert.True(local.enabled && local.GetComponent<AudioListener>().enabled && local.GetComponent<NetCameraMovement>().enabled);
        // Only the local camera, its audio listener and its movement script are enabled.
        Assert.False(remote.enabled || remote.GetComponent<AudioListener>().enabled || remote.GetComponent<NetCameraMovement>().enabled);

        Run("drag Joystick 50 0", "wait 0.5", "release Joystick", "wait 0.1");
        // Half a second of joystick turns the local camera to 60 while the remote one stays at 0;
        // the Radar-tagged object follows on its y angle.
        Assert.Equal(60f, local.transform.eulerAngles.y, 0);
        Assert.Equal(0f, remote.transform.eulerAngles.y, 1);
        Assert.Equal(60f, GameObject.FindGameObjectWithTag("Radar").transform.eulerAngles.y, 0);
    }

    [Fact]
    public void AfterQuittingFromPauseANewGameHostsAndSpawnsGhostsAgain()
    {
        Host();
        // Quitting from pause, then hosting again, must load NetGameplay anew.
        Run("tap PauseBtn", "tap QuitBtn", "wait 0.1", "tap Player2Btn", "tap StartBroadcasting", "wait 0.1");
        Assert.Equal("NetGameplay", SceneManager.GetActiveScene().name);
        Join();
        Run("wait 5.1");
        // A ghost appears within 5.1 s of the second join.
        Assert.NotNull(GameObject.FindGameObjectWithTag("Ghost"));
    }

    [Fact]
    public void PrefabMessageShortsSurviveTheirPackedUInts()
    {
        NetworkWriter writer = new NetworkWriter();
        new MsgTypes.PlayerPrefabMsg { controllerID = -1, prefabIndex = 300 }.Serialize(writer);
        // The message serializes to 7 bytes; reading it back checks that a negative value and one
        // above a byte's range both survive.
        Assert.Equal(7, writer.ToArray().Length);
        NetworkMessage message = new NetworkMessage { reader = new NetworkReader(writer.ToArray()) };
        MsgTypes.PlayerPrefabMsg read = message.ReadMessage<MsgTypes.PlayerPrefabMsg>();
        Assert.Equal(-1, read.controllerID);
        Assert.Equal(300, read.prefabIndex);
    }

    [Fact]
    public void SearchingAgainStillHearsHosts()
    {
        Open("Menu");
        // Searching twice must still hear an announcement sent afterwards.
        Run("tap Player2Btn", "tap ReceiveBroadcast", "wait 0.1", "tap ReceiveBroadcast");
        Broadcast("Phone A");
        Run("wait 0.1");
        Assert.Equal("Phone A", Find<Text>("HostName").text);
    }
}
