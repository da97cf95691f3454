/*
 * Defines a custom message carrying a controller ID and prefab index, plus a network manager kept
 * as a single instance. Its server hooks notify discovery and the UI when a second player joins,
 * and spawn prefabs from spawnPrefabs on demand.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MsgTypes
{
    /// <summary>
    /// Offsetting from MsgType.Highest keeps this ID clear of the built-in message IDs.
    /// </summary>
    public const short PlayerPrefabSelect = MsgType.Highest + 1;

    public class PlayerPrefabMsg : MessageBase
    {
        public short controllerID;
        public short prefabIndex;

        public override void Serialize(NetworkWriter writer)
        {
            // Deserialize must read the fields in the same order they are written here.
            writer.WritePackedUInt32((uint) controllerID);
            writer.WritePackedUInt32((uint) prefabIndex);
        }

        public override void Deserialize(NetworkReader reader)
        {
            controllerID = (short) reader.ReadPackedUInt32();
            prefabIndex = (short) reader.ReadPackedUInt32();
        }
    }
    
}
public class NetManager : NetworkManager
{
    public static NetManager instance = null;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        // The first manager found keeps the instance, and any later duplicate destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
            // This Awake hides the base manager's, which would have set the singleton.
            singleton = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public override void OnStartServer()
    {
        Debug.Log("start server");
        base.OnStartServer();
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        Debug.Log("un cliente se conecto, id: " + conn.connectionId);
        base.OnClientConnect(conn);
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        Debug.Log("on server add player, id: "+conn.connectionId);
        
        // The host's local connection has ID 0, so an ID of 1 or more means a remote player
        // joined. Discovery then stops and the UI is told that player 2 connected.
        if (conn.connectionId >= 1)
        {
            
            CustomNetworkDiscovery.Instance.StopBroadcast();
            NetUI_Manager.instance.Player2HasConected();
        }
        
        
        base.OnServerAddPlayer(conn, playerControllerId);
    }
    

    void OnResponsePrefab(NetworkMessage netMsg)
    {
        MsgTypes.PlayerPrefabMsg msg = netMsg.ReadMessage<MsgTypes.PlayerPrefabMsg>();
        // Switches the player prefab before calling the base method, so the added player uses
        // element 1 of spawnPrefabs.
        playerPrefab = spawnPrefabs[1];
        base.OnServerAddPlayer(netMsg.conn, msg.controllerID);
    }

    public void AddObject(int index, Vector3 pos)
    {
        // The index must be within spawnPrefabs. NetworkServer.Spawn then creates the object on
        // connected clients.
        GameObject go = Instantiate(spawnPrefabs[index], pos, Quaternion.identity);
        NetworkServer.Spawn(go);
    }
}
