/*
 * Runs the ghost waves once StartFirstWave is called: Update asks MainGame.instance for one ghost
 * every spawnTiming seconds until the wave's count runs out. After spawning, the wave ends when
 * ghostSpawner has no children left; DelayBetweenWaves then shows the wave animation and maybe a
 * good-job image, updates the wave label, and after timeBetweenWaves starts a larger, faster wave.
 * waveFinished keeps that coroutine from starting more than once per wave.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Waves : MonoBehaviour {
    public static Waves instance = null;

    public GameObject wavesAnimGO;
    public Image goodJob;
    public Transform ghostSpawner;

    public Sprite[] imagesGoodJob;

    public int initialGhost = 10;
    public float spawnTiming = 2;
    public int ghostIncrement = 3;
    public float ghostDecrementTiming = 0.1f;
    public float minGhostSpawnTiming = 0.5f;
    public float timeBetweenWaves = 2;
    private bool gameHasStarted;
    private bool startTimerCount;
    private int waveNumber = 0;
    private bool waveFinished;

    private int ghostInt;
    private float actualSpawnTime;

    private int actualLivingGhosts;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else
            Destroy(gameObject);
    }

    void Start () {
        ghostInt = initialGhost;
        actualLivingGhosts = initialGhost;
    }

    public void StartFirstWave() {
        startTimerCount = true;
        gameHasStarted = true;
        wavesAnimGO.SetActive(true);
    }

    void Update () {
        if (startTimerCount) {
            actualSpawnTime += Time.deltaTime;

            if (actualSpawnTime >= spawnTiming && ghostInt > 0) {
                ghostInt--;
                MainGame.instance.SpawnGhost();
                actualSpawnTime = 0;
            } else if (ghostInt <= 0) {
                startTimerCount = false;
            }
        }

        // The end of a wave is judged by the spawner's child count, not by actualLivingGhosts, and
        // only once the first wave has started.
        if (gameHasStarted && !startTimerCount && !waveFinished) {
            CheckIfAllGhostAreDead();
        }
    }

    public void GhostDied() {
        actualLivingGhosts--;
    }

    private void NextWaveParameters() {
        waveNumber++;
        // waveNumber has already been raised, so with the defaults the second wave gets 10 + 3 × 1
        // = 13 ghosts and the third 16.
        ghostInt = initialGhost + ghostIncrement * waveNumber;
        // Each wave spawns 0.1 s faster by default, from 2 s down to the 0.5 s floor after 15
        // waves.
        spawnTiming = Mathf.Max(spawnTiming - ghostDecrementTiming, minGhostSpawnTiming);
    }

    private void CheckIfAllGhostAreDead() {
        if (ghostSpawner.childCount == 0) {
            StartCoroutine(DelayBetweenWaves());
        }
    }

    IEnumerator DelayBetweenWaves() {
        waveFinished =true;
        wavesAnimGO.SetActive(true);
        if(goodJob)
            GoodJobImage();
        // waveNumber still counts finished waves from 0 here, so the label shows the coming wave
        // counted from 1: 2 after the first wave.
        UI_Manager.instance.waveBar.text = (waveNumber + 2).ToString();
        yield return new WaitForSeconds(timeBetweenWaves);
        NextWaveParameters();
        StartNewWave();
    }

    private void GoodJobImage() {
        // Integer Range excludes the upper bound, so maybe is 0, 1 or 2 and the image appears one
        // time in three.
        int maybe = Random.Range(0, 3);
        if(maybe == 1) {
            int index = Random.Range(0, imagesGoodJob.Length);
            goodJob.sprite = imagesGoodJob[index];
            goodJob.gameObject.SetActive(true);
        }
    }

    private void StartNewWave() {
        actualLivingGhosts = ghostInt;
        startTimerCount = true;
        waveFinished = false;
    }
}
