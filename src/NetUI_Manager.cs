/*
 * Runs the screens of a two-player networked match: the host's waiting screen, the countdown, the
 * gameplay HUD and the loss screen, along with player names, scores and a shared fear bar. Names,
 * scores and fear are SyncVars changed on the server inside Command methods. Their hooks push the
 * new values into Text and Image widgets on clients. ClientRpc methods repeat each screen switch
 * on non-host clients only, because the host already did it inside the Command. Each point adds
 * 0.15 to the fear bar and negative values lower it. When the bar reaches zero, the loss path
 * sends analytics, fills in the winner and loser texts and shows the loss screen on every peer.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Networking;  //se requiere importar esto para que funcione la conectividad
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

///***********************VERSIÓN MULTIPLAYER**************************///

public class NetUI_Manager : NetworkBehaviour
{
	
	/// <summary>
	/// The first instance to wake up is kept. Any later copy destroys its whole GameObject,
	/// including the NetMainGame beside it.
	/// </summary>
	public static NetUI_Manager instance = null;
	private NetMainGame mainGameScript;

	public GameObject startUI;
	public GameObject countStartUI;
	public GameObject gameplayUI;
	public GameObject lostUI;
	public GameObject pauseUI;
	public GameObject normalRadar;
	public GameObject joystickRadar;
	public Text player1Name;
	public Text player2Name;
	public Text scorePlayer1Txt;
	public Text scorePlayer2Txt;
	public Text finalScoreWinerTxt;
	public Text winerTxt;
	public Text looserTxt;
	public Color player1Color;
	public Color player2Color;
	private int scorePlayer1;
	private int scorePlayer2;

	public Image fearBG;
	public Image fearForce;
	/// <summary>
	/// These drive the red-flash effect: fearAlert starts it, returnFearAlert marks the fade-out
	/// half, and fearTimer climbs to fearBGtime/2 (0.15 s) and then falls back to zero.
	/// </summary>
	private bool fearAlert;
	private bool returnFearAlert;
	private float fearTimer;
	private float fearBGtime = 0.3f;

	public Text waveText;

    /// <summary>
    /// With a hook set, the hook receives each new value and must store it in the field itself,
    /// which is why every OnChange method assigns its field.
    /// </summary>
    [SyncVar(hook = "OnChangeNamePlayer1")]    
	public string pName1 = "Jugador 1";
    [SyncVar(hook = "OnChangeNamePlayer2")]    
	public string pName2 = "Jugador 2";
    [SyncVar(hook = "OnChangeScorePlayer1")]    
	public int pScorePlayer1;
    [SyncVar(hook = "OnChangeScorePlayer2")]    
	public int pScorePlayer2;
    [SyncVar(hook = "OnChangeFearForce")]    
	public float pFearForce = 0.5f;

    /// <summary>
    /// Only the server sets this flag (in StartWaves), so gameplayTime is counted there and sent
    /// with the loss analytics event.
    /// </summary>
    private bool startCountingTime;
    private float gameplayTime;

    private void Awake()
    {
		if (instance == null)
		{
			instance = this;
		}
		else 
		{
			Destroy(this.gameObject);
		}
	}
    // Use this for initialization
    void Start()
    {
		mainGameScript = GetComponent<NetMainGame>();

		// Only the host shows the waiting screen, until Player2HasConected starts the countdown.
		if(isServer)
		{
			startUI.SetActive(true);
		}
    }

    // Update is called once per frame
    void Update()
    {
		if (fearAlert == true) 
		{
			FearAlert();
		}

		if(startCountingTime == true)
		{
			gameplayTime += Time.deltaTime;
		}
		
	}
	/////////CAMBIOS DE ESTADOS PARA EL HOST

	public void Player2HasConected()
	{
		if(isServer)
		{
			// The host is also a client, so this Command runs locally. Its Rpc then mirrors the
			// countdown onto the joining client.
			CmdStartCount();
		}
	}

	[Command]
	public void CmdStartCount()
	{
		startUI.SetActive(false);
		countStartUI.SetActive(true);
		RpcStartCount();
	}

	[ClientRpc]
	private void RpcStartCount()
	{
		// The host is skipped here because CmdStartCount already switched its screens.
		if(!isServer)
		{
			startUI.SetActive(false);
			countStartUI.SetActive(true);
		} 
	}
	////////////////////////////

	public void StartWaves()
	{
		// Devices with a gyroscope get the normal radar; all others get the joystick radar.
		if (SystemInfo.supportsGyroscope == true) 
		{
			normalRadar.SetActive(true);
		} 
		else if (SystemInfo.supportsGyroscope == false) 
		{
			joystickRadar.SetActive(true);
		}

		if(isServer)
		{
			startCountingTime = true;
			mainGameScript.StartGame();
		}
	}
    public override void OnStartClient()
    {
        base.OnStartClient();        
        // Waits one second after the client starts, then reapplies pName1 to its label. Only
        // player 1's name is refreshed this way.
        Invoke("UpdateState", 1f);
    }
    void UpdateState()
    {
        OnChangeNamePlayer1(pName1);
    }
    void OnChangeNamePlayer1(string n)
    {
        Debug.Log("jugador 1 cambia nombre a: " + n + ", tercera funcion");    
        pName1 = n;        
		player1Name.text = pName1;        
    }
    void OnChangeNamePlayer2(string n)
    {
        Debug.Log("jugador 2 cambia nombre a: " + n + ", tercera funcion");        
        pName2 = n;        
		player2Name.text= pName2;      
    }
    void OnChangeScorePlayer1(int n)
    {
        Debug.Log("jugador 1 destruyo fantasma, tercera funcion");
        pScorePlayer1 = n;        
		scorePlayer1Txt.text = pScorePlayer1.ToString();        
    }
    void OnChangeScorePlayer2(int n)
    {
        Debug.Log("jugador 2 destruyo fantasma, tercera funcion");       
        pScorePlayer2 = n;      
		 scorePlayer2Txt.text = pScorePlayer2.ToString();      
    }

	void OnChangeFearForce(float n)
	{      
		pFearForce = n;      
		fearForce.fillAmount = pFearForce;
	}
	
	public void StartButton()
	{
		mainGameScript.StartGame();
	}

	public void StartGame()
	{
		RpcActiveGameplayUI();
	}

	[ClientRpc]
	private void RpcActiveGameplayUI()
	{
		gameplayUI.SetActive(true);
	}

	public void GetNamePlayer1(string name)
	{
        CmdChangeNamePlayer1(name);
        Debug.Log("jugador 1 cambio de nombre a: " + name + ", primera funcion");
	}

	public void GetNamePlayer2(string name)
	{
        // Redraws player 1's label from the synced name before sending player 2's name to the
        // server.
        OnChangeNamePlayer1(pName1);
        CmdChangeNamePlayer2(name);
        Debug.Log("jugador 2 cambio de nombre a: " + name + ", primera funcion");
	}

	public void Player1Scoring()
	{
		CmdChangeScorePlayer1(1);
		Debug.Log("jugador 1 destruyo fantasma, primera funcion");
	}

	public void Player2Scoring()
	{
		CmdChangeScorePlayer2(1);
		Debug.Log("jugador 2 destruyo fantasma, primera funcion");
	}


    [Command]
    public void CmdChangeNamePlayer1(string name)
    {
        Debug.Log("cmd change name player 1: " + name + ", segunda funcion");
        pName1 = name;
        player1Name.text = pName1;
    }
    [Command]
    public void CmdChangeNamePlayer2(string name)
    {
        Debug.Log("cmd change name player 2: " + name + ", segunda funcion");
        pName2 = name;
        OnChangeNamePlayer1(pName1);
        player2Name.text = pName2;
    }
    [Command]
    public void CmdChangeScorePlayer1(int amount)
    {
		// Each point raises the score and then raises the fear bar by 0.15. The bool records who
		// scored, which only matters for negative values.
		pScorePlayer1 = (pScorePlayer1 + amount);
		scorePlayer1Txt.text = pScorePlayer1.ToString();
        Debug.Log("jugador 1 destruyo fantasma, segunda funcion");
		CmdChangeFearForce(0.15f, true);
    }
    [Command]
    public void CmdChangeScorePlayer2(int amount)
    {
		pScorePlayer2 = pScorePlayer2 + amount;
		scorePlayer2Txt.text = pScorePlayer2.ToString();
		Debug.Log("jugador 2 destruyo fantasma, segunda funcion");
		CmdChangeFearForce(0.15f, false);
    }

	public void GetFear(float damage, bool itsServer)
	{
		CmdChangeFearForce(damage, itsServer);
	}

	[Command]
	public void CmdChangeFearForce(float value, bool itsServer)
	{		
		// The bar stays within 0 to 1. For example, 0.9 + 0.15 = 1.05 is clamped to 1, and 0.1 -
		// 0.2 = -0.1 ends the game and sets the bar to 0.
		if(pFearForce + value >= 1)
		{
			pFearForce = 1;
		}
		else if(pFearForce + value <= 0)
		{			
			// The bar empties once; later hits find it empty and do not end the game again.
			if(pFearForce > 0)
				CmdLost();
			pFearForce = 0;
		}   
		else
		{
			pFearForce = pFearForce + value;
		}

		// Only damage (value < 0) causes a flash. When itsServer is true, the host flashes here;
		// when it is false, the Rpc flashes only the non-host client.
		if(itsServer == true && value < 0)
		{
			fearAlert = true;
		}
		else if(itsServer == false && value < 0)
		{
			RpcClientFear();
		}

		// Updates the host's bar directly; clients get the update through the OnChangeFearForce
		// hook.
		fearForce.fillAmount = pFearForce;

	}
	
	[ClientRpc]
	private void RpcClientFear()
	{
		if(!isServer)
		{
			fearAlert = true;	
		}
	}

	private void FearAlert()
	{
		// Fade-in phase: at fearTimer 0.075 s the alpha is Lerp(0, 0.7, 0.5) = 0.35. Lerp clamps
		// t, so a frame that overshoots 0.15 s still gives 0.7.
		if(returnFearAlert == false)
		{
			fearTimer+=Time.deltaTime;
			if(fearTimer >= (fearBGtime/2))
			{
				returnFearAlert = true;
			}

			fearBG.color = new Color(1, 1, 1, Mathf.Lerp(0,0.7f, fearTimer/(fearBGtime/2)));
		}
		else
		{
			// Fade-out phase: the same curve is run in reverse. Once the timer reaches zero, all
			// three values reset so the next hit can flash again.
			fearTimer-=Time.deltaTime;
			if(fearTimer <= 0)
			{
				returnFearAlert = false;
				fearAlert = false;
				fearTimer = 0;

			}

			fearBG.color = new Color(1, 1, 1,  Mathf.Lerp(0, 0.7f, fearTimer/(fearBGtime/2)));
		}
			
	}

	//fiunccion para perder cuando la barra se acabe
	[Command]
	private void CmdLost()
	{
		startCountingTime = false;
		Debug.Log("destruir todos los fantasmas");
		gameplayUI.SetActive(false);
		lostUI.SetActive(true);
		// Logs both scores, the seconds of play counted on the server and the current wave label
		// text as one analytics event.
		string Event = ("NOVR_ONLINE_FINAL");
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("SCORE_P1",pScorePlayer1);
		parameters.Add("SCORE_P2",pScorePlayer2);
		parameters.Add("TIEMPO",gameplayTime);
		parameters.Add("OLEADA",waveText.text);
		Analytics.CustomEvent(Event, parameters);
		LostData();
		RpcLost();
	}

	[ClientRpc]
	private void RpcLost()
	{
		if(!isServer)
		{
			Debug.Log("destruir todos los fantasmas");
			gameplayUI.SetActive(false);
			lostUI.SetActive(true);
			LostData();
		}
	}

	private void LostData()
	{
		// A tie goes to player 1. For example, with 3 to 3, player 1 becomes the winner and player
		// 2 becomes the loser with "3 fantasmas".
		if(pScorePlayer1 >= pScorePlayer2)
		{
			finalScoreWinerTxt.color = player1Color;
			finalScoreWinerTxt.text = pScorePlayer1.ToString();
			winerTxt.color = player1Color;
			winerTxt.text = pName1;
			looserTxt.color = player2Color;
			looserTxt.text = pName2 + " " + pScorePlayer2.ToString() + " fantasmas";
		}

		if(pScorePlayer1 < pScorePlayer2)
		{
			finalScoreWinerTxt.color = player2Color;
			finalScoreWinerTxt.text = pScorePlayer2.ToString();
			winerTxt.color = player2Color;
			winerTxt.text = pName2;
			looserTxt.color = player1Color;
			looserTxt.text = pName1 + " " + pScorePlayer1.ToString() + " fantasmas";
		}
	}

	//funcion del boton de restar
	public void Restart()
	{
		Debug.Log("boton de restart");
		CmdRestart();
	}

	[Command]
	private void CmdRestart()
	{
		Analytics.CustomEvent("NOVR_ONLINE_REINICIAR");
		RpcRestart();
		// Resets the time scale, which the pause screen may have changed, before the network
		// manager reloads the gameplay scene for all peers.
		Time.timeScale = 1;
		NetworkManager.singleton.ServerChangeScene("NetGameplay");

	}

	[ClientRpc]
	private void RpcRestart()
	{
		Debug.Log("rpc restart");
		if(!isServer)
		{
			Time.timeScale = 1;			
		}
	}

	public void Quit()
	{
		CmdQuit();
	}

	[Command]
	private void CmdQuit()
	{
		Analytics.CustomEvent("NOVR_ONLINE_SALIR");
		Time.timeScale = 1;
		RpcQuit();
		// Stops hosting and matchmaking, shuts down networking, and then removes the
		// NetworkManager object by name.
		NetworkManager.singleton.StopHost();
		NetworkManager.singleton.StopMatchMaker();
		NetworkManager.Shutdown();
		Destroy(GameObject.Find("NetworkManager"));
	}

	[ClientRpc]
	private void RpcQuit()
	{
		Debug.Log("rpc quit");
		if(!isServer)
		{
			Time.timeScale = 1;
		}
	}


}
