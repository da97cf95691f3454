/*
 * Damages each Ghost-tagged object its particles hit by the damage value, once per collision
 * callback.
 */
using UnityEngine;

public class SoundBlasterParticle : MonoBehaviour
{
    ParticleSystem particle;

    public int damage;
    
    void Start()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        if(other.tag == "Ghost")
        {
            other.gameObject.GetComponent<Ghost>().DamageGhost(damage);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    

}
