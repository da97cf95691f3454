/*
 * Runs the splash screen: it logs the device's graphics and system specs, lowers the quality level
 * on devices with little graphics memory, and loads the Menu scene in the background. Loading
 * begins half a real-time second after Start and is held back from activating, while Update fills
 * loadingBar over timeForChangeToMenu seconds; when the bar is full, StartLevel lets the Menu
 * scene take over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Splash : MonoBehaviour {
    private float actualTime = 0f;
    public float timeForChangeToMenu = 5f;

    public Image loadingBar;
    private AsyncOperation async;

    void Start() {
        Debug.Log("Shader level: " + SystemInfo.graphicsShaderLevel +
            " memory size: " + SystemInfo.graphicsMemorySize +
            " multithreaded: " + SystemInfo.graphicsMultiThreaded +
            " graph deviceType: " + SystemInfo.graphicsDeviceType +
            " graph version: " + SystemInfo.graphicsDeviceVersion);

        Debug.Log("supported render target count: " + SystemInfo.supportedRenderTargetCount +
            " ram: " + SystemInfo.systemMemorySize +
            " frec procesador: " + SystemInfo.processorFrequency +
            " num de procesadores: " + SystemInfo.processorCount);

        CheckGraphics(SystemInfo.graphicsMemorySize);
        StartCoroutine(waitForStartLoading());
    }

    void Update() {
        actualTime += Time.deltaTime;
        loadingBar.fillAmount = actualTime / timeForChangeToMenu;
        if (actualTime >= timeForChangeToMenu) {
            StartLevel();
        }
    }

    /// <summary>
    /// memory is in megabytes: 2048 or more leaves quality as it is, 512 to 2047 sets level 1,
    /// anything lower level 0; 1536 MB gives level 1.
    /// </summary>
    private void CheckGraphics(int memory) {
        if (memory >= 2048) {
            Debug.Log("Tu celular soporta todo el poder del juego");
        } else if (memory >= 1024) {
            QualitySettings.SetQualityLevel(1);
            Debug.Log("no tendras sombras juego");
        } else if (memory >= 512) {
            QualitySettings.SetQualityLevel(1);
            Debug.Log("no tendras sombras juego");
        } else if (memory >= 256) {
            QualitySettings.SetQualityLevel(0);
            Debug.Log("calidad al minimo");
        } else {
            QualitySettings.SetQualityLevel(0);
        }
    }

    IEnumerator waitForStartLoading() {
        yield return new WaitForSecondsRealtime(0.5f);
        LoadLevelAsync();
    }

    private void LoadLevelAsync() {
        async = SceneManager.LoadSceneAsync("Menu");
        // With activation off, the load stops near 90% and waits until StartLevel sets it back to
        // true.
        async.allowSceneActivation = false;
    }

    public void StartLevel() {
        actualTime = 0f;
        async.allowSceneActivation = true;
    }
}
