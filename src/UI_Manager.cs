/*
 * Keeps the gameplay HUD and game-over state for both VR and non-VR play, chosen by itsVR. Score,
 * the force bar, coins and two power-up slots live here and are shown in the linked Text and Image
 * fields; other scripts reach it through the static instance set in Awake. Kills arrive through
 * Scoring and hits through GetFear; once force falls to zero or below, Lost shows the game-over
 * UI, stores the best score per mode in PlayerPrefs, sends an Analytics event and calls
 * MainGame.Lost. Pause, Restart and Exit log Analytics events, and in VR switch XR off before
 * loading a scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.XR;
using UnityStandardAssets.ImageEffects;

public class UI_Manager : MonoBehaviour {
    public static UI_Manager instance = null;

    private MainGame mainGameScript;

    [Header("Variables generales")]
    public GameObject gameplayUI;
    public GameObject lostUI;
    public GameObject PauseUI;
    public GameObject[] UILostDesactivate;

    public Text scoreTxt;
    public Text finalScoreTxt;
    public Text maxScoreTxt;
    public TextMesh maxScoreMesh;
    private int score = 0;
    private int maxScore = 0;

    public Image forceBar;
    /// <summary>
    /// Force starts halfway: each kill adds 0.1 up to a cap of 1, and each hit subtracts its
    /// damage; 0.5 damage at the start brings it to 0 and ends the game.
    /// </summary>
    private float fearForce = 0.5f;

    public Image fearBGPanel;
    /// <summary>
    /// The red flash fades in over half of this, 0.15 s, and out over the other half.
    /// </summary>
    private float fearBGtime = 0.3f;
    private bool fearAlert;
    private bool returnFearAlert;
    private float fearTimer;

    public Text waveBar;

    public bool gameHasStarted = false;
    private bool startCountingTime;
    private float gameplayTime;

    public SuperPower[] superScript = new SuperPower[2];
    public Image[] superPowerUpImg = new Image[2];
    public Text[] superPowerUpNumber = new Text[2];
    private int[] superPowerInt = new int[2];

    /// <summary>
    /// Per slot, the credit needed for one charge and the credit earned per second of play; 10 and
    /// 2 give a charge every 5 s outside VR.
    /// </summary>
    public float[] superPowerAddScore = new float[2];
    public float[] superPowerScorePerSecond = new float[2];
    private float[] superPowerActualScore = new float[2];
    private float[] superPowerActualTime = new float[2];

    public Text coinTxt;
    private int coins = 0;

    [Header("Variables de no VR")]
    public GameObject playButton;
    public GameObject normalRadar;
    public GameObject joystickRadar;

    [Header("Variables de VR")]
    public bool itsVR;
    public TextMesh finalScore3DTxt;
    public float superPowerScorePerDead;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else
            Destroy(gameObject);
    }

	void Start () {
        mainGameScript = GetComponent<MainGame>();
        // GetInt returns 0 for a key never written, so the first run starts with a best score of
        // 0.
        if (this.itsVR)
            maxScore = PlayerPrefs.GetInt("MAX_SCORE_VR");
        else
            maxScore = PlayerPrefs.GetInt("MAX_SCORE_360");
	}
	
	void Update () {
        if (fearAlert)
            FearAlert();

        // In VR, SuperPowers is not called here, so charging only advances when a kill calls it
        // from Scoring.
        if(startCountingTime && !itsVR) {
            SuperPowers();
            gameplayTime += Time.deltaTime;
        }
	}

    public void StartButton() {
        mainGameScript.StartRoomAnimation();
    }

    public void StartGame() {
        gameplayUI.SetActive(true);
        if (!itsVR) {
            if (SystemInfo.supportsGyroscope)
                normalRadar.SetActive(true);
            else
                joystickRadar.SetActive(true);
        }

        startCountingTime = true;
        gameHasStarted = true;
    }

    private void SuperPowers() {
        for (int i = 0; i < superPowerUpImg.Length; i++) {
            superPowerActualScore[i] += Time.deltaTime * superPowerScorePerSecond[i];
            superPowerUpImg[i].fillAmount = superPowerActualScore[i] / superPowerAddScore[i];

            // A full bar restarts from zero and stores one charge; credit above the threshold is
            // dropped, so 10.3 of 10 becomes 0.
            if (superPowerActualScore[i] >= superPowerAddScore[i]) {
                superPowerActualTime[i] = 0f;
                superPowerActualScore[i] = 0f;
                superPowerInt[i]++;
                superPowerUpNumber[i].text = superPowerInt[i].ToString();
            }

            if (superPowerInt[i] >= 1)
                superScript[i].PowerReady();
        }
    }

    /// <summary>
    /// Spends one stored charge of slot index and updates its counter; returns false, spending
    /// nothing, when the slot is empty.
    /// </summary>
    public bool CanUsePowerUp(int index) {
        if (superPowerInt[index] >= 1) {
            superPowerInt[index]--;
            superPowerUpNumber[index].text = superPowerInt[index].ToString();
            return true;
        }
        return false;
    }

    public void Scoring() {
        score++;
        scoreTxt.text = score.ToString();
        GetForce(0.1f);

        for(int i = 0; i < superPowerUpImg.Length; i++) {
            // Kill credit is added here; the fill and the charge check run in SuperPowers, on the
            // next frame outside VR, and right after the credit in VR, where Update does not call it.
            superPowerActualScore[i] += superPowerScorePerDead;
        }
        if (itsVR)
            SuperPowers();
    }

    public void GetForce(float force) {
        fearForce += force;
        if (fearForce >= 1f)
            fearForce = 1;
        forceBar.fillAmount = fearForce;
    }

    /// <summary>
    /// Any hit that leaves force at 0 or below ends the game; every hit also starts the red flash.
    /// </summary>
    public void GetFear(float damage) {
        fearForce -= damage;
        forceBar.fillAmount = fearForce;
        if (fearForce <= 0f)
           Lost();

        fearAlert = true;
    }

    /// <summary>
    /// fearTimer rises until it reaches 0.15 s, then falls back to 0; alpha is 0.7 times its share
    /// of 0.15 s, so the panel peaks at 0.7 and clears at 0.
    /// </summary>
    private void FearAlert() {
        if (returnFearAlert != true) {
            fearTimer += Time.deltaTime;
            if (fearTimer >= fearBGtime / 2)
                returnFearAlert = true;
            fearBGPanel.color = new Color(1, 1, 1, Mathf.Lerp(0, 0.7f, fearTimer / (fearBGtime / 2)));
        }
        else {
            fearTimer -= Time.deltaTime;
            if (fearTimer <= 0) {
                returnFearAlert = false;
                fearAlert = false;
                fearTimer = 0;
            }
            fearBGPanel.color = new Color(1, 1, 1, Mathf.Lerp(0, 0.7f, fearTimer / (fearBGtime / 2)));
        }
    }

    public void AddCoin(int num) {
        coins += num;
        coinTxt.text = coins.ToString();
    }

    private void Lost() {
        startCountingTime = false;
        Debug.Log("destruir todos los fantasmas");
        gameplayUI.SetActive(false);

        if(UILostDesactivate.Length > 0) {
            foreach (GameObject i in UILostDesactivate)
                i.SetActive(false);
        }
        lostUI.SetActive(true);
        finalScoreTxt.text = score.ToString();
        MaxScore();

        if (itsVR) {
            finalScore3DTxt.text = score.ToString();
            Analytics.CustomEvent("VR_STANDALONE_FINAL", new Dictionary<string, object> {
            { "SCORE", score },
            { "TIEMPO", gameplayTime },
            { "OLEADA", waveBar.text }
            });
        }
        else
            Analytics.CustomEvent("NOVR_STANDALONE_FINAL", new Dictionary<string, object> {
            { "SCORE", score },
            { "TIEMPO", gameplayTime },
            { "OLEADA", waveBar.text }
            });
        mainGameScript.Lost();
    }

    /// <summary>
    /// The best score is written to the mode's key at every game over, even when unchanged, and
    /// shown on a Text outside VR or a TextMesh in VR.
    /// </summary>
    private void MaxScore() {
        if (score > maxScore)
            maxScore = score;

        if (!itsVR) {
            maxScoreTxt.text = "max score: " + maxScore;
            PlayerPrefs.SetInt("MAX_SCORE_360", maxScore);
        }
        else {
            maxScoreMesh.text = "max score: " + maxScore;
            PlayerPrefs.SetInt("MAX_SCORE_VR", maxScore);
        }
    }

    /// <summary>
    /// Toggles on timeScale: at 1 it pauses by setting 0, which freezes every deltaTime-based timer
    /// here; any other value resumes.
    /// </summary>
    public void Pause() {
        if (Time.timeScale == 1) {
            if (itsVR)
                Analytics.CustomEvent("VR_STANDALONE_PAUSA");
            else {
                if(!gameHasStarted)
                    playButton.SetActive(false);
                Analytics.CustomEvent("NOVR_STANDALONE_PAUSA");
            }
            PauseUI.SetActive(true);
            Time.timeScale = 0;
        }
        else
            Resume();
    }

    public void Resume() {
        if (itsVR)
            Analytics.CustomEvent("VR_STANDALONE_RESUMIR");
        else {
            if (!gameHasStarted)
                playButton.SetActive(true);
            Analytics.CustomEvent("NOVR_STANDALONE_RESUMIR");
        }
        PauseUI.SetActive(false);
        Time.timeScale = 1;
    }

    public void Restart() {
        if (itsVR) {
            Analytics.CustomEvent("VR_STANDALONE_REINICIAR");
            // LoadDevice reloads the scene once XR is off; reloading it here would destroy this
            // object, and the coroutine with it, first.
            StartCoroutine(LoadDevice("None", SceneManager.GetActiveScene().name));
        }
        else
            Analytics.CustomEvent("NOVR_STANDALONE_REINICIAR");

        // timeScale is reset right after the VR coroutine starts; LoadDevice waits in scaled time
        // and would never finish if a pause had left it at 0.
        Time.timeScale = 1;
        if (!itsVR)
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Exit() {
        if (itsVR) {
            StartCoroutine(LoadDevice("None", "Menu"));
            Analytics.CustomEvent("VR_STANDALONE_SALIR");
        } else
            Analytics.CustomEvent("NOVR_STANDALONE_SALIR");

        Time.timeScale = 1;
        if (!itsVR)
            SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Switches the XR device to newDevice, waits 0.1 s, then turns XR off and loads scene by name;
    /// Restart and Exit pass "None".
    /// </summary>
    IEnumerator LoadDevice(string newDevice, string scene) {
        XRSettings.LoadDeviceByName(newDevice);
        // XR is disabled a frame or more after the device switch, not in the same call; the scene
        // loads after that.
        yield return new WaitForSeconds(0.1f);
        XRSettings.enabled = false;
        SceneManager.LoadScene(scene);
    }
}
