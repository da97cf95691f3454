/*
 * Each frame points this object's forward axis away from startButton, and destroys the object once
 * startButton is gone.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public Transform startButton;

    void Start() {
    }

    void Update() {
        if (startButton)
            transform.rotation = Quaternion.LookRotation(transform.position - startButton.position);
        else
            Destroy(gameObject);
    }
}
