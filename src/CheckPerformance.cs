/*
 * Shows the frame rate in fpsText ten times a second, as 1 over the last unscaled frame time cut
 * to a whole number; 0.016 s gives 62.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class CheckPerformance : MonoBehaviour {

    public Text fpsText;

	void Start () {
        InvokeRepeating("CheckFPS", 0.0001f, 0.1f);

    }

    private void ChangePerformanceParameters() {
        RenderSettings.fog = false;
        GetComponent<GlobalFog>().enabled = false;
    }

    void CheckFPS() {
        float fps = (int)(1 / Time.unscaledDeltaTime);
        fpsText.text = fps.ToString();
    }
}
