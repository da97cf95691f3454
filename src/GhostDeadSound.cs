/*
 * Plays two death clips at once on its AudioSource and destroys its object after the length of the
 * first clip, so a longer second clip is cut off.
 */
using UnityEngine;

public class GhostDeadSound : MonoBehaviour
{
    private AudioSource audioS;
    public AudioClip deadSound1;
    public AudioClip deadSound2;


    float clipLengh;

    void Start()
    {
        audioS = GetComponent<AudioSource>();
        clipLengh = deadSound1.length;
        audioS.PlayOneShot(deadSound1, 1f);
        audioS.PlayOneShot(deadSound2, 1f);

        Invoke("DestroyGO", clipLengh);
    }

    private void DestroyGO()
    {
        Destroy(gameObject);
    }



}
