/*
 * Grenade that explodes five seconds after it is created, wherever it is. It spawns an explosion
 * effect removed after four seconds, pushes every Rigidbody within radius away with an impulse and
 * destroys itself. Any collision turns gravity on; hitting a Ghost also sticks the grenade to that
 * ghost.
 */
using UnityEngine;

public class Greanade : MonoBehaviour
{
    Rigidbody rb;
    private float actualTimer;
    public GameObject explotionPrefab;
    public float force;
    public float radius;
    private bool exploded;
    private float explodeTimer = 5f;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        actualTimer += Time.deltaTime;
        if(actualTimer >= explodeTimer && !exploded)
        {
            exploded = true;
            GameObject explotion = Instantiate(explotionPrefab, transform.position, Quaternion.identity);
            Destroy(explotion, 4f);
            Explode();
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        rb.useGravity = true;
        if (col.gameObject.tag == "Ghost")
        {

            // Kinematic, so physics no longer moves it: it sticks to the ghost it hit and the blast
            // happens where the ghost moves.
            rb.isKinematic = true;
            transform.parent = col.gameObject.transform;        
        }
    }

    private void Explode()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider nearbyObject in colliders)
        {
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // The upward modifier of 2.2 moves the apparent blast point down, so bodies are
                // also thrown upward.
                rb.AddExplosionForce(force, transform.position, radius, 2.2f, ForceMode.Impulse);     
            }
        }
        Destroy(gameObject);
    }

}
