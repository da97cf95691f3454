/*
 * Holds one discovered host's IP and name for a lobby entry; JoinGame points the scene's tagged
 * NetManager at that IP, starts a client and stops discovery.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
public class HostData : NetworkLobbyPlayer
{
    private string hostIP;
    public Text hostNameTxt;
    private NetManager netmanagerScript;

    private void Start()
    {
        GameObject manager;
        manager = GameObject.FindGameObjectWithTag("NetManager");
        // Start must run before JoinGame, because JoinGame uses this reference.
        netmanagerScript = manager.GetComponent<NetManager>();
    }

    public void HostInfo(string ip, string name)
    {
        hostNameTxt.text = name;
        hostIP = ip;
    }

    public void JoinGame()
    {
        MainMenu.instance.ActivateLoading();
        // Sets the address before StartClient, since the client connects to whatever address is
        // set when it starts.
        netmanagerScript.networkAddress = hostIP;
        netmanagerScript.StartClient();
        CustomNetworkDiscovery.Instance.StopBroadcasting();
    }
}
