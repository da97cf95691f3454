/*
 * Drives gaze selection: each physics step a ray of up to 200 units is cast along this object's
 * forward axis, and the collider it hits picks the action. Named colliders for play, restart, quit
 * and weapons need timeToActivateThings of steady gaze, and any collider with a Ghost needs only
 * timeToActivateShoot; both checks share actualTimer and show progress in raycastPointerImage. A
 * finished dwell goes to ActivateRaycastObjective, which calls SoundManager, UI_Manager.instance
 * or the Player on this object. Gazing at nothing or at anything else empties the pointer and
 * calls ShootRelease.
 */
using UnityEngine;
using UnityEngine.UI;

public class Raycaster : MonoBehaviour {
    public SoundManager soundManagerScript;
    private Player playerScript;

    RaycastHit hit;
    private GameObject gazedObject;
    public Image raycastPointerImage;
    private float actualTimer = 0f;
    public float timeToActivateThings = 1.5f;
    public float timeToActivateShoot = 0.2f;

    void Start () {
        playerScript = GetComponent<Player>();
    }

    /// <summary>
    /// In FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step the 1.5 s dwell
    /// takes 75 steps.
    /// </summary>
    void FixedUpdate() {
        if (Physics.Raycast(transform.position, transform.forward, out hit, 200)) {
            // A new target starts its own dwell.
            if (hit.collider.gameObject != gazedObject) {
                gazedObject = hit.collider.gameObject;
                actualTimer = 0;
            }
            switch (hit.collider.name) {
                case ("PlayBtn"):
                    // Gaze must rest on the same target for timeToActivateThings seconds, 1.5 s by
                    // default.
                    if (PointingCanvas())
                        ActivateRaycastObjective("PlayBtn", hit.collider.gameObject);
                    break;
                case ("RestartBtn"):
                    if (PointingCanvas())
                        ActivateRaycastObjective("RestartBtn", hit.collider.gameObject);
                    break;
                case ("QuitBtn"):
                    if (PointingCanvas())
                        ActivateRaycastObjective("QuitBtn", hit.collider.gameObject);
                    break;
                case ("Weapon"):
                    if(PointingCanvas())
                        ActivateRaycastObjective("Weapon", hit.collider.gameObject);
                    break;
                default:
                    if (hit.collider.gameObject.GetComponent<Ghost>()) {
                        if(Pointingenemy())
                            ActivateRaycastObjective("Ghost", hit.collider.gameObject);
                    }
                    else {
                        raycastPointerImage.fillAmount = 0;
                        actualTimer = 0;
                        // Looking at any other collider releases the shot, as a miss does.
                        playerScript.ShootRelease();
                    }
                    break;
            }
        }
        else {
            raycastPointerImage.fillAmount = 0;
            actualTimer = 0;
            playerScript.ShootRelease();
        }
    }

    /// <summary>
    /// Returns true once the shared timer reaches the full time; 0.75 s of 1.5 s fills the pointer
    /// halfway.
    /// </summary>
    private bool PointingCanvas() {
        actualTimer += Time.deltaTime;
        raycastPointerImage.fillAmount = actualTimer / timeToActivateThings;
        if (actualTimer >= timeToActivateThings)
            return true;

        return false;
    }

    /// <summary>
    /// Because each activation zeroes the timer, a ghost held in view calls ShootPress again every
    /// 0.2 s by default.
    /// </summary>
    private bool Pointingenemy() {
        actualTimer += Time.deltaTime;
        raycastPointerImage.fillAmount = actualTimer / timeToActivateShoot;
        if (actualTimer >= timeToActivateShoot)
            return true;

        return false;
    }

    private void ActivateRaycastObjective(string name, GameObject objeto) {
        actualTimer = 0;
        raycastPointerImage.fillAmount = 0;
        switch (name) {
            case ("PlayBtn"):
                // Destroying the button stops a held gaze from starting the game twice.
                Destroy(objeto);
                soundManagerScript.ButtonPress();
                UI_Manager.instance.StartButton();
                break;
            case ("RestartBtn"):
                soundManagerScript.ButtonPress();
                UI_Manager.instance.Restart();
                break;
            case ("QuitBtn"):
                soundManagerScript.ButtonPressBack();
                UI_Manager.instance.Exit();
                break;
            case ("Ghost"):
                playerScript.ShootPress();
                break;
            case ("Weapon"):
                // The weapon object must carry a Grab; its arma value is what the player switches
                // to.
                playerScript.ChangeWeapon(objeto.GetComponent<Grab>().arma);
                break;
        }
    }
}
