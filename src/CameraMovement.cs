using UnityEngine;

/// <summary>
/// Single-player camera: turns by the gyroscope when the device has one, else by the joystick.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public static CameraMovement instance = null;

    private bool gyroEnabled = false;
    private Gyroscope gyro;
    private Quaternion rot;

    // Set by Joystick while it is dragged.
    public Vector3 joystickValue;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        gyroEnabled = EnableGyro();
    }

    private bool EnableGyro()
    {
        if (SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
            // Rotation of 180 degrees about Z applied after the attitude to line the device frame
            // up with the camera.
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
        }
        else
        {
            JoystickMovement();
        }
    }

    public void JoystickMovement()
    {
        // Joystick X turns yaw and Z turns pitch, doubled per frame; roll is cleared every frame.
        transform.Rotate(new Vector3(-joystickValue.z * 2, joystickValue.x * 2, 0f));
        transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0f);
    }
}
