/*
 * Pulses superBG's alpha between 0 and 0.8 while a power is ready, and hides it again once the
 * power is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperPower : MonoBehaviour {
    public Image superBG;
    public Color color;
    private bool blingbling = false;
    private float cos;
    private float blinkTimer = Mathf.PI / 2;

	void Update () {
        if (blingbling) {
            blinkTimer += Time.deltaTime * 3;
            // blinkTimer starts at π/2, so alpha starts at 0; at 3 rad/s each pulse lasts π/3,
            // about 1.05 s.
            this.cos = Mathf.Abs(Mathf.Cos(blinkTimer));
            superBG.color = new Color(color.r,color.g,color.b, Mathf.Lerp(0f, 0.8f, this.cos));
        }
	}

    public void PowerReady() {
        blingbling = true;
    }

    public void PowerHasUsed() {
        blingbling = false;
        blinkTimer = Mathf.PI / 2;
        superBG.color = new Color(color.r, color.g, color.b, 0);
    }
}
