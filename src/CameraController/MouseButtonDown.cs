/*
 * Names the left, right and middle mouse buttons as 0, 1 and 2.
 */
using UnityEngine;

namespace CameraController
{
    enum MouseButtonDown
    {
        MBD_LEFT = 0x00,
        MBD_RIGHT = 0x01,
        MBD_MIDDLE = 0x02
    }
}
