/*
 * Rotates the camera from the gyroscope when the device has one, or else from joystickValue, and
 * each frame turns a radar transform to match the view's heading. Without a gyroscope it also
 * zeroes the parent's rotation. It registers itself with the scene's joystick when that joystick
 * has no camera yet and this object belongs to the local player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

public partial class NetCameraMovement : MonoBehaviour
{
    private bool gyroEnabled = false;
    private bool joystickEnabled = false;
    private Gyroscope gyro;
    private Quaternion rot;

    private Transform cameraRadar;
    public Transform pistol;
    public GameObject joystickGO;
    public Vector3 joystickValue;

    private void Awake()
    {
        cameraRadar = GameObject.FindGameObjectWithTag("Radar").transform;
        // The camera's x and z become the radar's x and y, laying the ground plane onto the radar;
        // the radar keeps its own z.
        cameraRadar.position = new Vector3(transform.position.x, transform.position.z, cameraRadar.position.z);
    }

    private void Start()
    {
        joystickGO = GameObject.FindGameObjectWithTag("Joystick");

        if (EnableGyro())
        {
            if (joystickGO != null)
            {
                joystickGO.SetActive(false);
            }
            gyroEnabled = true;
        }

        // Exactly one mode ends up on, since both checks read the same supportsGyroscope result.
        if (!EnableGyro())
        {
            joystickEnabled = true;
            ActivateJoystick();
            transform.parent.rotation = Quaternion.Euler(Vector3.zero);
        }

    }

    private void ActivateJoystick()
    {
        if (joystickGO != null && joystickGO.GetComponentInChildren<Joystick>().netCameraMovementScript == null && GetComponentInParent<NetPlayer>().ImLocalPlayer())
        {       
            Debug.Log("es nulo");
            joystickGO.GetComponentInChildren<Joystick>().netCameraMovementScript = this;
        }

    }

    private bool EnableGyro()
    {
        if (SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
            // rot turns the attitude 180 degrees about z before Update applies it.
            rot = new Quaternion(0, 0, 1, 0);
            return true;
        }
        return false;
    }

       
    void Update()
    {

        if (gyroEnabled)
        {
            transform.localRotation = gyro.attitude * rot;
            // Only the camera's world yaw reaches the radar; pitch and roll are dropped.
            cameraRadar.localRotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
        }

        if (joystickEnabled)
        {
            cameraRadar.rotation = Quaternion.Euler(0, pistol.transform.rotation.eulerAngles.y, 0);
            JoystickMovement();     
        }
       
    }

    void LateUpdate()
    {

    }



    void GyroModifyCamera()
    {
        transform.rotation = GyroToUnity(Input.gyro.attitude);
    }


    private static Quaternion GyroToUnity(Quaternion q)
    {
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }


    private void ToggleVR()
    {
        if (XRSettings.loadedDeviceName != "cardboard")
        {
            StartCoroutine(LoadDevice("cardboard"));
        }
    }


    private IEnumerator LoadDevice(string newDevice)
    {
        XRSettings.LoadDeviceByName(newDevice);
        // Unity applies the device load on a later frame, so the wait comes before XR is enabled.
        yield return new WaitForSeconds(0.1f);
        XRSettings.enabled = true;
    }


    public void JoystickMovement()
    {
        // Joystick z changes pitch and x changes yaw, each doubled; the next line then zeroes any
        // roll the rotation built up.
        transform.Rotate(new Vector3(-joystickValue.z * 2, joystickValue.x * 2, 0f));
        transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0f);
    }


 


}
