/*
 * Projectile that, on hitting a collider tagged Ghost, spawns an explosion effect at its position,
 * makes every Ghost within radius explode and destroys itself. Collisions with anything else do
 * nothing.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    Rigidbody rb;
    public GameObject explotionPrefab;
    public float force;
    public float radius;
      
    void Start()
    {   
        rb = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Ghost")
        {
            rb.isKinematic = false;
            // The effect is placed where the ball is, not parented to it, so it outlives the ball.
            Instantiate(explotionPrefab, transform.position, transform.rotation);
            Explode();
        }
    }

    private void Explode()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider nearbyObject in colliders)
        {
            // Unlike the collision check, this tests for a Ghost component, not the tag.
            if (nearbyObject.GetComponent<Ghost>() != null)
            {
                nearbyObject.GetComponent<Ghost>().Explode();
            }
        }
        Destroy(gameObject);
    }

   

}
