/*
 * Shows a damage number as two single-character texts at a random spot above the parent. It tilts
 * the display so its up axis points away from the parent's origin and colors it by the number's
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GhostDmg : MonoBehaviour
{
    public Text primero;
    public Text segundo;
    public Color[] colors = new Color[5];

    private RectTransform rct;

    private string number;

    void Start()
    {
        rct = GetComponent<RectTransform>();
        rct.anchoredPosition = Vector2.zero;
        transform.localPosition = new Vector3(Random.Range(-1.01f,1.01f), Random.Range(0.4f,0.8f), 0f);
        // Example: a position of (1, 1) gives 45 degrees, so the z rotation is -45 and the text's
        // up axis points along (1, 1).
        float angle = Mathf.Atan2(transform.localPosition.y, transform.localPosition.x) * Mathf.Rad2Deg;       
        transform.localRotation = Quaternion.Euler(0, 0, angle - 90);
    }

    public void Separate(float num)
    {     
        number = num.ToString();
        // Only the first two characters of the text are shown, one per field; a one-character
        // number leaves segundo unchanged.
        primero.text = number.Substring(0, 1);
        if (number.Length > 1)
        {
            segundo.text = number.Substring(1, 1);
        }
        // Bands of 20 pick the color: colors[0] for 80 and up, down to colors[4] for 0 to just
        // under 20.
        if(num >= 80f)
        {
            primero.color = colors[0];
            segundo.color = colors[0];
        }
        else if(num >= 60f)
        {
            primero.color = colors[1];
            segundo.color = colors[1];
        }
        else if (num >= 40f)
        {
            primero.color = colors[2];
            segundo.color = colors[2];
        }
        else if (num >= 20f)
        {
            primero.color = colors[3];
            segundo.color = colors[3];
        }
        else if (num >= 0f)
        {
            primero.color = colors[4];
            segundo.color = colors[4];
        }
       
    }

}
