/*
 * On enable, places this object 9 units ahead of and 1.5 below the camera, turned to the camera's
 * yaw only.
 */
using UnityEngine;

public class Lost : MonoBehaviour {
    public Transform playerCamera;

    void OnEnable() {
        transform.position = playerCamera.position;
        transform.localRotation = Quaternion.Euler(0, playerCamera.transform.rotation.eulerAngles.y, 0);
        transform.Translate(0, -1.5f, 9);
    }
}
