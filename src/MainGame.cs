/*
 * A scene singleton that starts the first wave and the UI in Start and spawns random ghosts into a
 * container for multiplayer. On Lost it clears every ghost and tells the player.
 */
using UnityEngine;

public class MainGame : MonoBehaviour {

	public static MainGame instance = null;

	//GameObject ghosts, spawnear en multijugador
	public GameObject[] ghosts;
	public Transform ghostContainer;

	//spawn de fantasmas
	public float spawntime = 1;
	private float actualTime;
	public bool startGame;
	public bool startGhost;

	//INICIALIZAR CANVAS
	private bool startGameplay;

	//Para el desmayo del jugador
	public Player playerScript;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			// A second copy removes its whole GameObject, keeping the first instance.
			Destroy(this.gameObject);
		}
	}

	void Start()
	{
		StartGameplay();
	}

	void Update()
	{
	}

	//Empezar el nivel
	public void StartRoomAnimation()
	{
		startGame = true;
	}
	
	void ResetBackground()
	{
		StartGameplay();
	}

	void StartGameplay()
	{
		startGameplay = true;
		Waves.instance.StartFirstWave();
		UI_Manager.instance.StartGame();
	}

    //***************FOR MULTIPLAYER*****************//
	//Spawner de fantasmas
	public void SpawnGhost()
	{
		Vector3 ghostPos = new Vector3(Random.Range(-50, 50.01f), Random.Range(1, 8.01f), Random.Range(-50, 50.01f));
		float ghostDistToCenter = Vector2.Distance(new Vector2(0, 0), new Vector2(ghostPos.x, ghostPos.z));

		// Rejects points within 35 units of the centre horizontally, about 38% of the 100 by 100
		// box, and tries again by recursion.
		if (ghostDistToCenter < 35)
		{
			SpawnGhost();
		}
		else
		{
			int ghostToSpawn = Random.Range(0, ghosts.Length);

			GameObject ghost = Instantiate(ghosts[ghostToSpawn], ghostPos, Quaternion.identity);
			ghost.transform.parent = ghostContainer;
		}
	}


	public void Lost()
	{
		// Each child must carry a Ghost component; Destroy is deferred, so the loop still visits
		// every child.
		foreach (Transform ghost in ghostContainer)
		{
			ghost.GetComponent<Ghost>().EndGameDestroyGhost();
		}

		playerScript.Lost();
	}
}
