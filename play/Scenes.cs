// Scene builders for the example: each scene makes only what its scripts read, wired as the scene would be.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Splash()
    {
        Splash splash = Make.Add<Splash>("Splash");
        // The loading bar starts empty.
        splash.loadingBar = Make.Image("LoadingBar", null, 0f);
    }

    public static void Menu()
    {
        MainMenu menu = Make.Add<MainMenu>("MainMenu");
        menu.rotateSun = Make.Obj("Sun").transform;

        GameObject ghost = Make.Prefab(Make.Obj("MenuGhost"));
        Make.Sphere(ghost, 1f);
        MenuGhost menuGhost = ghost.AddComponent<MenuGhost>();
        menuGhost.explotionPrefab1 = Effect("GhostBurst1");
        menuGhost.explotionPrefab2 = Effect("GhostBurst2");
        menuGhost.deadSoundPrefab = DeadSound();
        menu.menuGhostPrefab = new[] { ghost };

        Transform canvas = Make.UI("Canvas").transform;
        // Play360Btn and Player1Btn both call OnePlayer.
        menu.play360Btn = Make.Button("Play360Btn", canvas, menu.OnePlayer);
        menu.play360Outline = menu.play360Btn.gameObject.AddComponent<Outline>();
        menu.Player1Btn = Make.Button("Player1Btn", canvas, menu.OnePlayer);
        menu.playVRBtn = Make.Button("PlayVRBtn", canvas, menu.OnePlayerVR);

        menu.noGyroMessage = Make.Hidden(Make.UI("NoGyroMessage", canvas));
        Make.Button("OkNoGyroAvailable", menu.noGyroMessage.transform, menu.OkNoGyroAvailable);
        menu.noInternetMessage = Make.Hidden(Make.UI("NoInternetMessage", canvas));
        Make.Button("OkInternet", menu.noInternetMessage.transform, menu.OkInternet);
        menu.loadingGO = Make.Hidden(Make.UI("Loading", canvas));

        // The network manager: tag NetManager, with the discovery and its host list entry prefab.
        GameObject manager = Make.Obj("NetworkManager");
        manager.tag = "NetManager";
        NetManager netManager = manager.AddComponent<NetManager>();
        CustomNetworkDiscovery discovery = manager.AddComponent<CustomNetworkDiscovery>();
        // Run after both components are added, so prefabs and scene names land on the manager in
        // this scene.
        NetManagerPrefabs(netManager);

        menu.findPlayersGO = Make.Hidden(Make.UI("FindPlayers", canvas));
        // The lambda captures this local, the object itself, rather than reading
        // menu.findPlayersGO at click time.
        GameObject findPlayers = menu.findPlayersGO;
        // TwoPlayers runs first, then FindPlayers is shown.
        menu.Player2Btn = Make.Button("Player2Btn", canvas, menu.TwoPlayers, () => findPlayers.SetActive(true));
        Make.Button("StartBroadcasting", findPlayers.transform, discovery.StartBroadcasting);
        Make.Button("ReceiveBroadcast", findPlayers.transform, discovery.ReceiveBroadcast);
        discovery.hostList = Make.UI("HostList", findPlayers.transform).transform;
        GameObject entry = Make.Prefab(Make.UI("HostData"));
        HostData hostData = entry.AddComponent<HostData>();
        hostData.hostNameTxt = Make.Text("HostName", entry.transform);
        entry.AddComponent<Button>().onClick.AddListener(hostData.JoinGame);
        discovery.hostDataPrefab = entry;
    }

    // A ghost's death sound: plays both clips and lives as long as the first.
    static GameObject DeadSound()
    {
        GameObject sound = Make.Prefab(Make.Obj("GhostDeadSound"));
        Make.Audio(sound);
        GhostDeadSound dead = sound.AddComponent<GhostDeadSound>();
        // 1.2 s and 0.8 s give 52920 and 35280 samples.
        dead.deadSound1 = Make.Clip("ghost_dead_1", 1.2f);
        dead.deadSound2 = Make.Clip("ghost_dead_2", 0.8f);
        return sound;
    }
}
