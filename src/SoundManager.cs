/*
 * Plays the game's one-shot sound effects through the AudioSource on this object, with one public
 * method per clip. Awake keeps the first copy as the static instance and destroys the whole
 * GameObject of any later copy. PlayOneShot lets clips overlap instead of cutting each other off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager instance = null;

    AudioSource audioS;
    public AudioClip buttonClick;
    public AudioClip buttonClickBack;
    public AudioClip ballShoot;
    public AudioClip laserShoot;
    public AudioClip explotion;
    public AudioClip freeze;
    public AudioClip shutgun;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else
            Destroy(gameObject);
    }

    void Start () {
        audioS = GetComponent<AudioSource>();
    }

    public void ButtonPressBack() {
        audioS.PlayOneShot(buttonClickBack);
    }

    public void ButtonPress() {
        audioS.PlayOneShot(buttonClick);
    }

    public void BallShoot() {
        audioS.PlayOneShot(ballShoot);
    }

    public void LaserShoot() {
        audioS.PlayOneShot(laserShoot);
    }

    public void Explotion() {
        audioS.PlayOneShot(explotion);
    }

    public void Freeze() {
        audioS.PlayOneShot(freeze);
    }

    public void Shutgun() {
        audioS.PlayOneShot(shutgun);
    }
}
