using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetMainGame : NetworkBehaviour
{
    private float actualTime;
    public float spawntime = 1;
    public bool startGame;

    public bool startGhost;
    public bool roomDisapear;

    public float distortrionTime;
    private float actualDistortionTimer;
    public float maxDistortion;
    public Image blackBackground;
    private float disableBGTimer;
    
    public GameObject[] desapearThings;
    // Start is called before the first frame update
    void Start()
    {
        
    }

  

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs when the countdown ends. The UI starts first, then the first wave is launched.
    /// </summary>
    public void StartGame()
    {
        Debug.Log("Termino el contador we");
        NetUI_Manager.instance.StartGame();
        NetWaves.instance.StartFirstWave();
    }
}
