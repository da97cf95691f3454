/*
 * Gaze selector for the intro: each physics step a 10-unit ray is cast forward, and resting on
 * PlayBtn or a Weapon collider for timeToActivateThings triggers the action. The dwell fills
 * raycastPointerImage from actualTimer as in Raycaster. Activating PlayBtn destroys the button and
 * starts gameIntroScript's room animation instead of going through UI_Manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycasterIntro : MonoBehaviour {
    public SoundManager soundManagerScript;
    public Player playerScript;

    RaycastHit hit;
    public Image raycastPointerImage;
    private float actualTimer = 0f;
    public float timeToActivateThings = 1.5f;
    public float timeToActivateShoot = 0.2f;
    public GameIntro gameIntroScript;

    void Start () {
    }

    void FixedUpdate() {
        if (Physics.Raycast(transform.position, transform.forward, out hit, 10)) {
            // No previous target is kept, so actualTimer keeps counting when the ray moves
            // straight from one matching collider to another; only hitting another collider or
            // nothing resets it.
            switch (hit.collider.name) {
                case ("PlayBtn"):
                    if (PointingCanvas())
                        ActivateRaycastObjective("PlayBtn", hit.collider.gameObject);
                    break;
                case ("Weapon"):
                    if (PointingCanvas())
                        ActivateRaycastObjective("Weapon", hit.collider.gameObject);
                    break;
                default:
                    raycastPointerImage.fillAmount = 0;
                    actualTimer = 0;
                    playerScript.ShootRelease();
                    break;
            }
        }
        else {
            // A miss clears the dwell but, unlike a hit on any other collider, leaves the shot
            // state untouched.
            raycastPointerImage.fillAmount = 0;
            actualTimer = 0;
        }
    }

    private bool PointingCanvas() {
        actualTimer += Time.deltaTime;
        raycastPointerImage.fillAmount = actualTimer / timeToActivateThings;
        if (actualTimer >= timeToActivateThings)
            return true;

        return false;
    }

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
                // Destroying the button stops a held gaze from starting the animation twice.
                Destroy(objeto);
                soundManagerScript.ButtonPress();
                gameIntroScript.StartRoomAnimation();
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
                playerScript.ChangeWeapon(objeto.GetComponent<Grab>().arma);
                break;
        }
    }
}
