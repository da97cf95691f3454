using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Server-driven wave controller for networked play: the server counts spawn timing and living
/// ghosts, and clients only receive the wave-number animation through an RPC.
/// </summary>
public class NetWaves : NetworkBehaviour
{

    public static NetWaves instance = null;

    //Número inicial de fantasmas
    public int initialGhost = 10;
    //Tiempo inicial entre cada fantasma
    public float spawnTiming = 2f;
    //Numero de fantasmas extra por ronda
    public int ghostIncrement = 3;
    //El tiempo entre cada fantasma disminuye conforme pasa el tiempo
    public float ghostDecrementTiming = 0.1f;
    //El tiempo mínimo entre cada fantasma
    public float minGhostSpawnTiming = 0.5f;
    //Entre cada ronda
    public float timeBetweenWaves = 2f;

    //PARTE VISUAL
    public GameObject wavesAnimGO;

    public Transform ghostContainer;

    //BOOLS
    private bool gameHasStarted;
    private bool startTimerCount;
    private int waveNumber;

    private bool waveFinished;

    private int ghostToSpawn;
    private float actualSpawnTime;

    private int actualLivingGhosts;

    void Awake()
    {
        // First instance wins; any later copy destroys its whole GameObject, not just this
        // component.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        ghostToSpawn = initialGhost;
        // The living count starts equal to the spawn count, so a wave ends only once every spawned
        // ghost has reported GhostDied.
        actualLivingGhosts = initialGhost;
    }

    public void StartFirstWave()
    {
        // Only the server starts the timers, so clients never spawn ghosts or advance waves on
        // their own.
        if (isServer)
        {
            startTimerCount = true;
            gameHasStarted = true;
            RpcWavesAnimAppear();
        }

        Debug.Log("Start Waves");
    }

    [ClientRpc]
    public void RpcWavesAnimAppear()
    {
        // Each client increments its own counter when the RPC arrives, so the displayed wave
        // number stays correct only if every client receives every call.
        waveNumber++;
        wavesAnimGO.SetActive(true);
        NetUI_Manager.instance.waveText.text = waveNumber.ToString();
    }

    //DECIDIR CUANDO SE SPAWNAN FANTASMAS
    void Update()
    {
        //CUENTA EL TIEMPO ENTRE LOS FANTASMAS!! DESPUES SPAWNEA UNO
        if (startTimerCount && isServer)
        {
            actualSpawnTime = actualSpawnTime + Time.deltaTime;
            if (actualSpawnTime >= spawnTiming)
            {
                // The timer is reset only when a ghost is actually spawned.
                if (ghostToSpawn > 0)
                {
                    ghostToSpawn--;
                    CmdSpawnGhost();

                    actualSpawnTime = 0;
                }
            }

            // Once the quota is used up, spawning stops and the dead-ghost check below takes over.
            if (ghostToSpawn <= 0)
            {
                startTimerCount = false;
            }
        }

        //COMPRUEBA SI HAY ALGUNO VIVO PARA PASAR A LA SIGUIENTE RONDA
        if (startTimerCount == false && waveFinished == false && isServer)
        {
            CheckIfAllGhostAreDead();
        }
    }

    Vector3 GetGhostPos()
    {
        // Picks a point in a 140 x 140 square with a height from 0 to 16, and retries recursively
        // until the point is at least 50 units from the centre on the XZ plane.
        Vector3 newPos = new Vector3(Random.Range(-70, 70.01f), Random.Range(0, 16.01f), Random.Range(-70, 70.01f));
        float ghostDistToCenter = Vector2.Distance(new Vector2(0, 0), new Vector2(newPos.x, newPos.z));

        if (ghostDistToCenter < 50)
        {
            return GetGhostPos();
        }
        else
        {
            return newPos;
        }
    }

    [Command]
    public void CmdSpawnGhost()
    {
        // This local variable shadows the field of the same name, so spawning here never changes
        // the wave quota.
        int ghostToSpawn = Random.Range(3, 9);

        NetworkManager.singleton.GetComponent<NetManager>().AddObject(ghostToSpawn, GetGhostPos());
    }

    //CONTADOR DE FANTASMAS VIVOS EN CADA ONDA
    public void GhostDied()
    {
        actualLivingGhosts--;
    }

    void NextWaveParameters()
    {
        // Example: with 10 initial ghosts, an increment of 3 and waveNumber 2, the next wave
        // spawns 16 ghosts.
        ghostToSpawn = initialGhost + (ghostIncrement * waveNumber);
        // Lowers the spawn interval by a fixed step each wave, e.g. 2.0 becomes 1.9 and then 1.8,
        // never below minGhostSpawnTiming.
        spawnTiming = Mathf.Max(spawnTiming - ghostDecrementTiming, minGhostSpawnTiming);
    }

    //COMPRUEBA SI LOS FANTASMAS HAN DESAPARECIDO
    void CheckIfAllGhostAreDead()
    {
        if (actualLivingGhosts == 0)
        {
            StartCoroutine(DelayBetweenWaves());
        }
    }

    IEnumerator DelayBetweenWaves()
    {
        // Set before the wait, so Update stops checking for dead ghosts during the delay.
        waveFinished = true;
        NextWaveParameters();
        RpcWavesAnimAppear();
        yield return new WaitForSeconds(timeBetweenWaves);
        StartNewWave();
    }

    void StartNewWave()
    {
        // The living count is reset to the new quota only when the wave starts, after the delay.
        actualLivingGhosts = ghostToSpawn;
        startTimerCount = true;
        waveFinished = false;
    }
}
