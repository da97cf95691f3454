using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Finds games on the local network: a host broadcasts its device name, a searching player lists
/// each host it hears once in the find-players panel.
/// </summary>
public class CustomNetworkDiscovery : NetworkDiscovery
{
    public static CustomNetworkDiscovery Instance = null;

    public GameObject hostDataPrefab;
    public Transform hostList;

    private NetManager netManagerScript;
    private List<string> hostsFound = new List<string>();

    private void Awake()
    {
        Instance = this;
        netManagerScript = GetComponent<NetManager>();
    }

    // Crear partida: starts the host and announces it.
    public void StartBroadcasting()
    {
        StopBroadcasting();
        broadcastData = SystemInfo.deviceName;
        netManagerScript.StartHost();
        Initialize();
        StartAsServer();
    }

    // Buscar partida: listens for hosts.
    public void ReceiveBroadcast()
    {
        StopBroadcasting();
        Initialize();
        StartAsClient();
    }

    public void StopBroadcasting()
    {
        if (running)
        {
            StopBroadcast();
        }
    }

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        // Each host broadcasts again and again; it is listed only the first time.
        if (hostsFound.Contains(fromAddress))
        {
            return;
        }
        hostsFound.Add(fromAddress);
        GameObject hostEntry = Instantiate(hostDataPrefab, hostList);
        hostEntry.GetComponent<HostData>().HostInfo(fromAddress, data);
    }
}
