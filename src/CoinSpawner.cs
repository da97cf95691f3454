/*
 * After CoinsToSpawn is called, spawns that many coins one by one at its position, then destroys
 * itself. Nothing happens until that call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinSpawner : MonoBehaviour
{
    public GameObject coin;
    private int coinsToSpawn;
    private float actualTime;
    private float maxTime = 0.3f;
    private float timeBetweenCoins;
    private bool start;

    private void Update()
    {
        if (start)
        {
            SpawnCoins();
        }
    }

    private void SpawnCoins()
    {
        actualTime += Time.deltaTime;
        if(actualTime >= timeBetweenCoins)
        {
            Instantiate(coin, transform.position, Quaternion.identity);
            actualTime = 0f;
            coinsToSpawn--;

            if(coinsToSpawn == 0)
            {
                DestroyThis();
            }
        }
    }


    private void DestroyThis()
    {
        Destroy(gameObject);
    }

    public void CoinsToSpawn(int number)
    {
        coinsToSpawn = number;
        // All coins come out within about maxTime: five coins give a gap of 0.3 / 5 = 0.06
        // seconds.
        timeBetweenCoins = maxTime * 1f/number;
        start = true;
    }

}
