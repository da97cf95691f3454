/*
 * Grows a sphere trigger from a tiny radius to maxRadius over timeToDestroy seconds, makes each
 * Ghost that enters it explode, then disables the trigger. The explosion sound plays once at
 * start.
 */
using UnityEngine;

public class AtomicBlast : MonoBehaviour
{ 
    public float timeToDestroy;
    private float actualTime;
    public float maxRadius;
    SphereCollider fuckThemAll;
   
    void Start()
    {
        fuckThemAll = GetComponent<SphereCollider>();
        SoundManager.instance.Explotion();
    }

    // Update is called once per frame
    void Update()
    {
        actualTime += Time.deltaTime;
        // Lerp clamps the fraction: with timeToDestroy 2 and maxRadius 10, the radius is about 5
        // at one second and stays 10 after that.
        fuckThemAll.radius = Mathf.Lerp(0.01f, maxRadius, actualTime / timeToDestroy);

        if (actualTime >= timeToDestroy)
        {
            DestroyCollider();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Ghost")
        {
            col.gameObject.GetComponent<Ghost>().Explode();
        }
    }

    private void DestroyCollider()
    {
        fuckThemAll.enabled = false;
    }
}
