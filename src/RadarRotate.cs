using UnityEngine;

/// <summary>
/// Sweeps the radar face clockwise at 50 degrees per second.
/// </summary>
public class RadarRotate : MonoBehaviour
{
    float speed = 50f;
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0f, 0f, Time.deltaTime * -speed);
    }
}
