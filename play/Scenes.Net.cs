// Scene builder for the two-player game, NetGameplay, and the network manager's prefabs.
using UnityEngine;

public static partial class Scenes
{
    static void NetManagerPrefabs(NetManager manager)
    {
        manager.onlineScene = "NetGameplay";
        manager.offlineScene = "Menu";
    }

    public static void NetGameplay() { }
}
