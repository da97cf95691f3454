/*
 * Same growing-trigger scheme as AtomicBlast, but it plays the freeze sound and freezes each Ghost
 * that enters instead of exploding it.
 */
using UnityEngine;

public class PlasmaFreeze : MonoBehaviour
{
    public float timeToDestroy;
    private float actualTime;
    public float maxRadius;

    SphereCollider fuckThemAll;

    void Start()
    {
        fuckThemAll = GetComponent<SphereCollider>();
        SoundManager.instance.Freeze();
    }

    // Update is called once per frame
    void Update()   
    {
        actualTime += Time.deltaTime;
        fuckThemAll.radius = Mathf.Lerp(0.01f, maxRadius, actualTime / timeToDestroy);

        // Only the collider is turned off; the object remains and Update keeps running.
        if (actualTime >= timeToDestroy)
        {
            DestroyCollider();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Ghost")
        {
            col.gameObject.GetComponent<Ghost>().Freeze();
        }
    }

    private void DestroyCollider()
    {
        fuckThemAll.enabled = false;
    }
}
