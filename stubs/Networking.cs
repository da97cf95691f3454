// Stand-in for Unity's UNET networking (not the real engine), one process per device: the host runs
// the game and listens on loopback TCP; another process's client connects there and is told its
// connection id, and no game state crosses. Discovery sends and hears UDP broadcasts. Sockets are
// non-blocking, polled from the frame loop (Engine.frameHooks), and closed on stop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { }

    public class MsgType { public const short Highest = 47; }

    /// <summary>Packs an unsigned int in 7-bit groups, lowest first; a set top bit means another byte follows.</summary>
    public class NetworkWriter
    {
        readonly List<byte> bytes = new List<byte>();
        public void WritePackedUInt32(uint value)
        {
            // This is plain 7-bit grouping, unlike UNET's packed format, which keeps values up to
            // 240 in a single byte and signals longer values through the first byte. Bytes written
            // by one side can't be read by the other.
            for (; value >= 0x80; value >>= 7) bytes.Add((byte)(value | 0x80));
            bytes.Add((byte)value);
        }
        public byte[] ToArray() { return bytes.ToArray(); }
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int pos;
        public NetworkReader(byte[] buffer) { this.buffer = buffer; }
        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                if (pos >= buffer.Length) throw new IndexOutOfRangeException("ReadPackedUInt32 out of range");
                byte b = buffer[pos++];
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80) return value;
            }
        }
    }

    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    public class NetworkConnection
    {
        public int connectionId;
        internal TcpClient tcp;
    }

    public class NetworkMessage
    {
        public NetworkConnection conn;
        public NetworkReader reader;
        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() { TMsg m = new TMsg(); m.Deserialize(reader); return m; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>
        /// True for every behaviour whenever the server runs, even on objects never spawned,
        /// whereas UNET answers per object.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get { return NetworkServer.IsLocalPlayer(gameObject); } }
        public virtual void OnStartClient() { }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour { }

    public static class NetworkServer
    {
        /// <summary>Setting: the address the host listens on.</summary>
        public static string listenAddress = "127.0.0.1";
        public static bool active { get; private set; }
        static TcpListener listener;
        static NetworkManager manager;
        static readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        internal static readonly Dictionary<GameObject, NetworkConnection> players = new Dictionary<GameObject, NetworkConnection>(ReferenceEqualityComparer.Instance);
        // While a scene loads: then the host's client connects (first load) or every player is added again.
        static bool loading, again;

        internal static bool Listen(NetworkManager m)
        {
            try { listener = new TcpListener(IPAddress.Parse(listenAddress), m.networkPort); listener.Start(); }
            catch (SocketException e) { Debug.LogError("StartServer listen failed: " + e.Message); listener = null; return false; }
            manager = m;
            active = true;
            connections.Add(new NetworkConnection { connectionId = 0 });
            Engine.frameHooks += Poll;
            return true;
        }

        internal static void Loading(bool addAgain) { loading = true; again = addAgain; }

        static void Poll()
        {
            if (!active || loading && (Engine.sceneToLoad >= 0 || Engine.asyncLoad != null)) return;
            try
            {
                if (loading)
                {
                    loading = false;
                    players.Clear();
                    foreach (NetworkBehaviour b in Engine.Live().SelectMany(g => g.GetComponents<NetworkBehaviour>()).ToList()) b.OnStartClient();
                    if (again) foreach (NetworkConnection c in connections.ToList()) manager.OnServerAddPlayer(c, 0);
                    else manager.OnClientConnect(connections[0]);
                }
                while (active && listener.Pending())
                {
                    NetworkConnection conn = new NetworkConnection { connectionId = connections.Count, tcp = listener.AcceptTcpClient() };
                    connections.Add(conn);
                    NetworkWriter w = new NetworkWriter();
                    w.WritePackedUInt32((uint)conn.connectionId);
                    conn.tcp.GetStream().Write(w.ToArray());
                    manager.OnServerAddPlayer(conn, 0);
                }
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Shutdown()
        {
            Engine.frameHooks -= Poll;
            active = loading = false;
            listener?.Stop();
            listener = null;
            foreach (NetworkConnection c in connections) c.tcp?.Close();
            connections.Clear();
            players.Clear();
        }

        internal static bool IsLocalPlayer(GameObject go)
        {
            return active && players.TryGetValue(go.transform.root.gameObject, out NetworkConnection c) && c.connectionId == 0;
        }

        /// <summary>The object already exists on the host, and no state goes to clients: it only starts as a client object.</summary>
        public static void Spawn(GameObject obj) { foreach (NetworkBehaviour b in obj.GetComponents<NetworkBehaviour>()) b.OnStartClient(); }
    }

    /// <summary>A client: the host's own, or one that connects to a host in another process.</summary>
    public class NetworkClient
    {
        static NetworkClient remote;
        readonly NetworkManager manager;
        readonly Socket socket;

        internal NetworkClient() { }
        internal NetworkClient(NetworkManager manager)
        {
            this.manager = manager;
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { Blocking = false };
            remote = this;
            try { socket.Connect(Dns.GetHostAddresses(manager.networkAddress).First(a => a.AddressFamily == AddressFamily.InterNetwork), manager.networkPort); }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.WouldBlock || e.SocketErrorCode == SocketError.InProgress) { }
            catch (SocketException) { Failed(); return; }
            Engine.frameHooks += Poll;
        }

        // Connected once the host has sent this client's connection id.
        void Poll()
        {
            if (socket.Poll(0, SelectMode.SelectError)) { Failed(); return; }
            if (!socket.Poll(0, SelectMode.SelectRead)) return;
            byte[] data = new byte[Math.Max(socket.Available, 1)];
            if (socket.Receive(data) == 0) { Failed(); return; }
            Engine.frameHooks -= Poll;
            manager.OnClientConnect(new NetworkConnection { connectionId = (int)new NetworkReader(data).ReadPackedUInt32() });
        }

        void Failed()
        {
            Debug.LogError("Client could not connect to " + manager.networkAddress + ":" + manager.networkPort);
            Close();
        }

        void Close()
        {
            Engine.frameHooks -= Poll;
            socket.Close();
        }

        internal static void ShutdownAll() { remote?.Close(); remote = null; }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        /// <summary>Setting: the port a new manager starts with.</summary>
        public static int defaultPort = 7777;
        public string networkAddress = "localhost";
        public int networkPort = defaultPort;
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public string onlineScene = "";
        public string offlineScene = "";

        public virtual void OnStartServer() { }

        // On the host its own client adds its player; a remote client's player is added by the host as it connects.
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (NetworkServer.active) OnServerAddPlayer(conn, 0);
        }

        // Players start a few units apart, by connection.
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            Vector3 at = playerPrefab.transform.position + Vector3.right * 4f * conn.connectionId;
            GameObject player = Instantiate(playerPrefab, at, playerPrefab.transform.rotation);
            NetworkServer.players[player] = conn;
            NetworkServer.Spawn(player);
        }

        public virtual NetworkClient StartHost()
        {
            if (!NetworkServer.Listen(this)) return null;
            Keep();
            OnStartServer();
            NetworkServer.Loading(false);
            if (onlineScene != "") SceneManager.LoadScene(onlineScene);
            return new NetworkClient();
        }

        public virtual NetworkClient StartClient()
        {
            Keep();
            return new NetworkClient(this);
        }

        void Keep()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StopHost()
        {
            NetworkServer.Shutdown();
            if (offlineScene != "") SceneManager.LoadScene(offlineScene);
        }

        /// <summary>
        /// Empty in this stub, whereas UNET's StopMatchMaker stops the matchmaking client.
        /// </summary>
        public void StopMatchMaker() { }

        public void ServerChangeScene(string newSceneName)
        {
            NetworkServer.Loading(true);
            SceneManager.LoadScene(newSceneName);
        }

        public static void Shutdown()
        {
            NetworkServer.Shutdown();
            NetworkClient.ShutdownAll();
            singleton = null;
        }
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        /// <summary>Settings: where broadcasts are sent, and the port a new discovery starts with.</summary>
        public static string broadcastAddress = "127.0.0.1";
        public static int defaultBroadcastPort = 47777;
        public int broadcastPort = defaultBroadcastPort;
        public int broadcastInterval = 1000;
        public string broadcastData = "HELLO";
        public bool running { get; private set; }
        bool server;
        byte[] message;
        UdpClient socket;
        long next;

        public bool Initialize()
        {
            message = Encoding.UTF8.GetBytes(broadcastData);
            return true;
        }

        public bool StartAsServer()
        {
            if (running || message == null) return false;
            socket = new UdpClient { EnableBroadcast = true };
            next = 0;
            return Begin(true);
        }

        public bool StartAsClient()
        {
            if (running) return false;
            try { socket = new UdpClient(new IPEndPoint(IPAddress.Any, broadcastPort)); }
            catch (SocketException e) { Debug.LogError("NetworkDiscovery StartAsClient failed: " + e.Message); return false; }
            return Begin(false);
        }

        bool Begin(bool server)
        {
            this.server = server;
            running = true;
            Engine.frameHooks += Poll;
            return true;
        }

        public void StopBroadcast()
        {
            if (!running) return;
            Engine.frameHooks -= Poll;
            socket.Close();
            socket = null;
            running = false;
        }

        // While its object lives, a server sends every broadcastInterval ms of real time and a client takes what has come.
        void Poll()
        {
            if (!running) return;
            if (!this) { StopBroadcast(); return; }
            if (server)
            {
                if (Environment.TickCount64 < next) return;
                socket.Send(message, message.Length, broadcastAddress, broadcastPort);
                next = Environment.TickCount64 + broadcastInterval;
                return;
            }
            while (running && socket.Available > 0)
            {
                IPEndPoint from = null;
                byte[] data = socket.Receive(ref from);
                try { OnReceivedBroadcast(from.Address.ToString(), Encoding.UTF8.GetString(data)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
