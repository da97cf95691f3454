/*
 * Sets up each networked player object. Only the local player's camera, camera movement and audio
 * listener stay on. Fog is turned off for every player, and the local player sends its stored name
 * to the server.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SetupLocalPlayer : NetworkBehaviour {

	private Camera cam;
	public Text namePrefab;

	public Text nameLabel;
	public Transform namePos;

	// Use this for initialization
	void Start () {

		//RECIBIR Y MANDAR EL NOMBRE
		if (isLocalPlayer)
		{
			GetComponentInChildren<Camera>().enabled = true;
			GetComponentInChildren<NetCameraMovement>().enabled = true;
			GetComponentInChildren<AudioListener>().enabled = true;

			SendNameToServer(PlayerPrefs.GetString("PLAYER_NAME"));

		}
		else
		{
			GetComponentInChildren<Camera>().enabled = false;
			GetComponentInChildren<NetCameraMovement>().enabled = false;
			GetComponentInChildren<AudioListener>().enabled = false;
		}

		TEST();
	}

	void TEST()
	{
		RenderSettings.fog = false;
		GetComponentInChildren<UnityStandardAssets.ImageEffects.GlobalFog>().enabled = false;
	}

	void SendNameToServer(string name)
	{
		// The host writes the first name slot; any other client writes the second.
		if (isServer)
		{
			CmdChangePlayer1Name(name);
		}
		else
		{
			CmdChangePlayer2Name(name);
		}
	}


	//COMANDOS ENVIADOS DESDE EL CLIENTE AL SERVIDOR

	[Command]
	void CmdChangePlayer1Name(string name)
	{
		// Runs on the server, as a Command sent from this player object.
		NetUI_Manager.instance.GetNamePlayer1(name);
	}
	[Command]
	void CmdChangePlayer2Name(string name)
	{
		NetUI_Manager.instance.GetNamePlayer2(name);
	}
}
