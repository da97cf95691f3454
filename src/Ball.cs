using UnityEngine;

/// <summary>
/// Bazooka projectile that blows up ghosts within radius on hitting one.
/// </summary>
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
            // The effect is parented to the ball, which is destroyed right after, so the effect
            // goes with it.
            Instantiate(explotionPrefab, transform);
            Explode();
        }
    }

    private void Explode()
    {
        // Every ghost collider in the sphere explodes; a ghost with several colliders is hit once
        // per collider.
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider nearbyObject in colliders)
        {
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (nearbyObject.GetComponent<Ghost>() != null)
            {
                nearbyObject.GetComponent<Ghost>().Explode();
            }
        }
        Destroy(gameObject);
    }

   

}
