/*
 * A menu ghost that drifts along its local left at 2.5 units per second. Clicking it plays
 * explosion and death-sound effects and removes it.
 */
using UnityEngine;

public class MenuGhost : MonoBehaviour
{
    public GameObject explotionPrefab1;
    public GameObject explotionPrefab2;
    public GameObject deadSoundPrefab;
    private void Update()
    {
        this.transform.Translate(Vector3.left * Time.deltaTime * 2.5f);
        // The check uses world x, so the ghost is removed at 18 or beyond, whatever its rotation.
        if(this.transform.position.x >= 18)
            Destroy(this.gameObject);
    }

    private void OnMouseDown()
    {
        Boom();
    }

    private void Boom()
    {
        Instantiate(explotionPrefab1, this.transform.position, Quaternion.identity);
        Instantiate(explotionPrefab2, this.transform.position, Quaternion.identity);
        // The sound is placed at the world origin, not at the ghost.
        Instantiate(deadSoundPrefab, new Vector3(0,0,0), Quaternion.identity);
        Destroy(this.gameObject);
    }
}
