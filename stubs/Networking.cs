// Stand-in for Unity's UNET networking (not the real engine): members only; the host, client and
// discovery behaviour comes with the two-player issue.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }

    public class MsgType { public const short Highest = 47; }

    public class NetworkWriter
    {
        public void WritePackedUInt32(uint value) { }
    }

    public class NetworkReader
    {
        public uint ReadPackedUInt32() { return 0; }
    }

    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    public class NetworkConnection { public int connectionId; }

    public class NetworkMessage
    {
        public NetworkConnection conn;
        public NetworkReader reader;
        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() { TMsg m = new TMsg(); m.Deserialize(reader); return m; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer { get { return false; } }
        public bool isLocalPlayer { get { return false; } }
        public virtual void OnStartClient() { }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour { }

    public static class NetworkServer
    {
        public static void Spawn(GameObject go) { }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public string onlineScene = "";
        public string offlineScene = "";

        public virtual void OnStartServer() { }
        public virtual void OnClientConnect(NetworkConnection conn) { }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }
        public virtual NetworkClient StartHost() { return null; }
        public virtual NetworkClient StartClient() { return null; }
        public void StopHost() { }
        public void StopMatchMaker() { }
        public void ServerChangeScene(string newSceneName) { }
        public static void Shutdown() { }
    }

    public class NetworkClient { }

    public class NetworkDiscovery : MonoBehaviour
    {
        public int broadcastPort = 47777;
        public int broadcastInterval = 1000;
        public string broadcastData = "HELLO";
        public bool running { get; private set; }
        public bool Initialize() { return true; }
        public bool StartAsServer() { return true; }
        public bool StartAsClient() { return true; }
        public void StopBroadcast() { }
        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
