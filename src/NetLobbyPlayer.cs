using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// This lobby player only logs on start and adds no lobby behaviour of its own.
/// </summary>
public class NetLobbyPlayer : NetworkLobbyPlayer
{

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Holaaaaa");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
