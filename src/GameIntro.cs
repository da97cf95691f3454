/*
 * Runs the intro scene. On start, a saved VR_GAME of 1 switches the VR-only objects on and the
 * others off. After StartRoomAnimation, Update ramps the chosen distortion entry's force and a
 * black overlay's alpha over distortrionTime seconds. ResetBackground then zeroes the force and
 * leaves for gameplay, once. Meanwhile the light flickers at random.
 */
using System.Collections;
using System.Collections.Generic;
using MeshDistortLite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;

public class GameIntro : MonoBehaviour
{
    private float actualTime;
    public bool startGame;
    public bool roomDisapear;
    private bool startGameplay;

    public Transform distortGO;
    Distort distortion;
    AnimatedDistort animDist;
    /// <summary>
    /// Set by StartRoomAnimation to the last enabled entry in the distortion's list.
    /// </summary>
    DistortData distortionData;

    public float distortrionTime;
    private float actualDistortionTimer;
    public float maxDistortion;
    public Image blackBackground;
    private float disableBGTimer;

    public Light light;
    private float changeLightTime;
    private float actualLightTime;
    private float lightIntensity;

    public GameObject[] vrEnableGO;
    public GameObject[] vrDisableGO;
    public Transform player;

    public float spawntime = 1f;

    private void Start()
    {
        distortion = distortGO.GetComponent<Distort>();
        animDist = distortGO.GetComponent<AnimatedDistort>();

        if(PlayerPrefs.GetInt("VR_GAME") == 1)
        {
            player.rotation = new Quaternion(0f, 0f, 0f, 0f);
            foreach(GameObject go in vrEnableGO)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in vrDisableGO)
            {
                go.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if (startGame)
        {
            actualDistortionTimer += Time.deltaTime;
            // Example: with distortrionTime 2, at one second the force is half of maxDistortion
            // and the overlay alpha is 0.5.
            if (actualDistortionTimer <= distortrionTime)
            {
                distortionData.force = Mathf.Lerp(0f, maxDistortion, actualDistortionTimer / distortrionTime);
                blackBackground.color = new Color(0f, 0f, 0f, Mathf.Lerp(0f, 1f, actualDistortionTimer / distortrionTime));
            }
            else
            {
                // Runs every frame after the timer passes distortrionTime; roomDisapear makes it
                // act only once.
                ResetBackground();
            }
        }

        actualLightTime += Time.deltaTime;
        // changeLightTime starts at zero, so the first frame already sets a random intensity.
        // After that, each wait is 0.05 to 0.8 seconds.
        if(actualLightTime >= changeLightTime)
        {
            ChangeLightIntensity();
        }
    }

    private void ChangeLightIntensity()
    {
        changeLightTime = Random.Range(0.05f, 0.8f);
        light.intensity = Random.Range(0.45f, 0.54f);
        actualLightTime = 0f;
    }

    public void StartRoomAnimation()
    {
        distortion.enabled = true;
        animDist.enabled = true;

        foreach(DistortData dist in distortion.distort)
        {
            if(dist.enabled)
            {
                distortionData = dist;
            }
        }
        startGame = true;
    }

    private void ResetBackground()
    {
        if(!roomDisapear)
        {
            distortionData.force = 0f;
            StartGameplay();
            roomDisapear = true;
        }
    }

    private void StartGameplay()
    {
        startGameplay = true;
        blackBackground.gameObject.SetActive(false);

        // A VR_GAME of 0, or a key never set, which PlayerPrefs reads as 0, loads the flat
        // gameplay scene directly.
        if(PlayerPrefs.GetInt("VR_GAME") == 0)
        {
            SceneManager.LoadScene("Gameplay");
        }
        else
        {
            // LoadDevice loads the scene once XR is off; loading it here would destroy this object,
            // and the coroutine with it, before XR is switched off.
            StartCoroutine(LoadDevice("None"));
        }

        
    }

    private IEnumerator LoadDevice(string newDevice)
    {
        // Unity applies a device load on a later frame, so the 0.1-second wait comes before XR is
        // turned off and the VR gameplay scene is loaded.
        XRSettings.LoadDeviceByName(newDevice);
        yield return new WaitForSeconds(0.1f);
        XRSettings.enabled = false;
        SceneManager.LoadScene("GameplayVR");
    }
}
