/*
 * Projectile that removes itself 0.1 seconds after its first collision with anything.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    private void OnCollisionEnter(Collision col)
    {
        Destroy(gameObject, 0.1f);
    }


}
