/*
 * Keeps pause, resume, restart and quit in step across a networked match. A click calls a public
 * handler, which sends a Command. The Command applies the change on the server and then sends a
 * ClientRpc that repeats it on the other clients. Pausing sets Time.timeScale to 0 and shows the
 * pause panel from NetUI_Manager, and resuming sets it back to 1 and hides the panel. Restart
 * reloads the "NetGameplay" scene through the NetworkManager, and quit shuts the network down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetPauseRestart : NetworkBehaviour
{
    #region PrivateVariables

    /// <summary>
    /// Taken from NetUI_Manager in Start; both the Commands and the Rpcs toggle it, so Start must
    /// have run before any pause arrives.
    /// </summary>
    GameObject pauseUI;

    /// <summary>
    /// Holds the PauseBtn button after Start, but each pause overwrites it with the ResumeBtn
    /// button.
    /// </summary>
    Button pauseButton;
    Button resumeButton;
    Button restartButton;
    Button quitButton;
    #endregion

    #region UnityMethods

    void Start()
    {
        // Every instance of this behaviour adds its own Pause listener to the one tagged pause
        // button.
        pauseButton = GameObject.FindGameObjectWithTag("PauseBtn").GetComponent<Button>();
        pauseButton.onClick.AddListener(Pause);

        pauseUI = NetUI_Manager.instance.pauseUI;
    }

    public void Pause()
    {
        Debug.Log("boton de pausa");
        CmdPause();
    }

    [Command]
    void CmdPause()
    {
        Debug.Log("cmd pause");
        Time.timeScale = 0;
        pauseUI.SetActive(true);

        // Button references are looked up here rather than in Start, after the pause UI has been
        // made active; the listener of an earlier pause is removed first, so a click sends one
        // command.
        pauseButton = GameObject.FindGameObjectWithTag("ResumeBtn").GetComponent<Button>();
        restartButton = GameObject.FindGameObjectWithTag("RestartBtn").GetComponent<Button>();
        quitButton = GameObject.FindGameObjectWithTag("QuitBtn").GetComponent<Button>();

        pauseButton.onClick.RemoveListener(Resume);
        restartButton.onClick.RemoveListener(Restart);
        quitButton.onClick.RemoveListener(Quit);
        pauseButton.onClick.AddListener(Resume);
        restartButton.onClick.AddListener(Restart);
        quitButton.onClick.AddListener(Quit);

        RpcPause();
    }
    [ClientRpc]
    void RpcPause()
    {
        Debug.Log("rpc pause");
        // A host is both server and client and has already applied the pause in CmdPause, so only
        // remote clients act here.
        if (!isServer)
        {
            Time.timeScale = 0;
            pauseUI.SetActive(true);

            pauseButton = GameObject.FindGameObjectWithTag("ResumeBtn").GetComponent<Button>();
            restartButton = GameObject.FindGameObjectWithTag("RestartBtn").GetComponent<Button>();
            quitButton = GameObject.FindGameObjectWithTag("QuitBtn").GetComponent<Button>();

            pauseButton.onClick.RemoveListener(Resume);
            restartButton.onClick.RemoveListener(Restart);
            quitButton.onClick.RemoveListener(Quit);
            pauseButton.onClick.AddListener(Resume);
            restartButton.onClick.AddListener(Restart);
            quitButton.onClick.AddListener(Quit);
        }
    }

    public void Resume()
    {
        Debug.Log("boton de resumir");
        CmdResume();
    }

    [Command]
    void CmdResume()
    {
        Debug.Log("cmd resume");
        Time.timeScale = 1;
        pauseUI.SetActive(false);

        RpcResume();
    }
    [ClientRpc]
    void RpcResume()
    {
        Debug.Log("rpc resume");
        if (!isServer)
        {
            Time.timeScale = 1;
            pauseUI.SetActive(false);
        }
    }

    public void Restart()
    {
        Debug.Log("boton de restart");
        CmdRestart();
    }

    [Command]
    void CmdRestart()
    {
        Debug.Log("cmd restart");
        // The Rpc goes out before the scene change so clients restore Time.timeScale, which is
        // global and would otherwise stay 0 in the reloaded scene.
        RpcRestart();
        Time.timeScale = 1;
        NetworkManager.singleton.ServerChangeScene("NetGameplay");
    }

    [ClientRpc]
    void RpcRestart()
    {
        Debug.Log("rpc restart");
        if (!isServer)
        {
            Time.timeScale = 1;
        }
    }

    public void Quit()
    {
        CmdQuit();
    }

    [Command]
    void CmdQuit()
    {
        Debug.Log("cmd quit");
        Time.timeScale = 1;
        // Clients are told to unfreeze before the host, matchmaker and network are shut down.
        RpcQuit();
        NetworkManager.singleton.StopHost();
        NetworkManager.singleton.StopMatchMaker();
        NetworkManager.Shutdown();
        Destroy(GameObject.Find("NetworkManager"));

    }

    [ClientRpc]
    void RpcQuit()
    {
        Debug.Log("rpc quit");
        if (!isServer)
        {
            Time.timeScale = 1;
        }
    }
    #endregion





}
