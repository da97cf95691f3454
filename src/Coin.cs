/*
 * Coin pickup effect: on start it adds one coin to the UI count, then rises for 0.8 seconds while
 * spinning and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private float actualTime;
    public Transform coinGO;

    private float initialUpTime = 0.8f;
    private float upSpeed = 5f;
    private float returnSpeed = 30f;

    private void Start()
    {
        UI_Manager.instance.AddCoin(1);
    }

    private void Update()
    {
        actualTime += Time.deltaTime;
        if(actualTime <= initialUpTime)
        {
            transform.Translate(Vector3.up * Time.deltaTime * upSpeed);
        }
        else
        {
            ALV();
        }

        // Spins only the child coinGO, at 240 degrees per second.
        coinGO.Rotate(0f, 240f * Time.deltaTime, 0f);
    }

    private void ALV()
    {
        Destroy(gameObject);
    }   

}
