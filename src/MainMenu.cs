/*
 * Main menu controller. On start it registers itself as instance, keeps the screen awake and
 * resets the time scale to 1. It disables the VR button when the device has no gyroscope or its
 * width-to-height ratio is 1.55 or less. Update spawns a random menu ghost every spawnTime seconds
 * at a random height on the left and spins the sun. Button handlers store VR_GAME and load the
 * intro scene, or show messages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject[] menuGhostPrefab;
    public GameObject noGyroMessage;
    public GameObject noInternetMessage;
    public float spawnTime = 1f;
    private float actualTime;



    [Header("Botones")]
    public Outline play360Outline;

    public static MainMenu instance = null;

    public Transform rotateSun;
    public Button play360Btn;
    public Button Player1Btn;
    public Button Player2Btn;
    public Button playVRBtn;
    void Start()
    {
        instance = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Time.timeScale = 1f;
        if (!SystemInfo.supportsGyroscope)
        {
            playVRBtn.interactable = false;
            Player1Btn.interactable = true;
            Player2Btn.interactable = true;
            // The no-gyro message shows until OkNoGyroAvailable stores GYRO_MESSAGE as 1; an unset
            // key reads as 0.
            if(PlayerPrefs.GetInt("GYRO_MESSAGE") == 0)
            {
                noGyroMessage.SetActive(true);
            }
            
        }

        // Example: 1920 by 1080 is about 1.78 and keeps VR; 1024 by 768 is about 1.33 and disables
        // it. The casts avoid integer division.
        if((float)Screen.width / (float)Screen.height <= 1.55f)
        {
            Debug.Log("sin vr por aspect ratio");
            playVRBtn.interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        actualTime += Time.deltaTime;
        if(actualTime >= spawnTime)
        {
            SpawnGhost();
        }
        rotateSun.Rotate(Vector3.up * 200f * Time.deltaTime);       
    }

    void SpawnGhost ()
    {
        actualTime = 0f;
        float randomY = Random.Range(-6f, 7.5f);
        int ghost = Random.Range(0, menuGhostPrefab.Length);

        Instantiate(menuGhostPrefab[ghost], new Vector3(-17f, randomY, 50f), Quaternion.Euler(0f,180f,0f));

    }

    public void OnePlayer()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("MENU_NOVR_STANDALONE_INICIO");
        // GameIntro reads VR_GAME to choose the flat or VR setup and gameplay scene.
        PlayerPrefs.SetInt("VR_GAME", 0);
        OpenScene("GameplayIntro");
    }

    public void OnePlayerVR()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("MENU_VR_STANDALONE_INICIO");
        PlayerPrefs.SetInt("VR_GAME", 1);
        OpenScene("GameplayIntro");
    }

    public void TwoPlayers()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            noInternetMessage.SetActive(true);
        }
    }

    public void OkInternet()
    {
        SceneManager.LoadScene("Menu");
        
    }

    public GameObject findPlayersGO;
    public GameObject loadingGO;

    public void ActivateLoading()
    {
        findPlayersGO.SetActive(false);
        loadingGO.SetActive(true);
    }

    
    public void OkNoGyroAvailable()
    {
        PlayerPrefs.SetInt("GYRO_MESSAGE", 1);
        noGyroMessage.SetActive(false);
    }

    void OpenScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);

    }

     
}
