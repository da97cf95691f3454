/*
 * An on-screen joystick that turns a pointer position inside the background image into a direction
 * on the XZ plane, clamped to length 1. It moves the knob image to match and writes the vector to
 * CameraMovement. Releasing the pointer resets both to zero.
 */
using UnityEngine;
using UnityEngine.UI;
    public partial class NetJoystick : MonoBehaviour, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IPointerDownHandler
    {

        public Image bgImg;
        public Image joystickImg;
        private Vector3 inputVector;
        public CameraMovement cameraMovementScript;
        // Start is called before the first frame update
        void Start()
        {
        }

        public virtual void OnPointerDown(UnityEngine.EventSystems.PointerEventData ped)
        {
            // Reuses the drag logic, so a tap registers a direction at once.
            OnDrag(ped);
        }

        public virtual void OnDrag(UnityEngine.EventSystems.PointerEventData ped)
        {
            Vector2 pos;
            if (UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
            {
                // Dividing by the size and doubling later means a point half the background's
                // width from the pivot maps to 1. For example, 50 on a 200-wide image gives 0.25,
                // which doubles to 0.5.
                pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
                pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

                inputVector = new Vector3(pos.x * 2, 0, pos.y * 2);
                // A diagonal such as (1, 0, 1), with magnitude 1.414, becomes about (0.707, 0,
                // 0.707), so corners are no stronger than edges.
                inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

                // Move joystick img
                joystickImg.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x / 2),inputVector.z * (bgImg.rectTransform.sizeDelta.y / 2));

                cameraMovementScript.joystickValue = inputVector;
            }
        }

        public virtual void OnPointerUp(UnityEngine.EventSystems.PointerEventData ped)
        {
            inputVector = Vector3.zero;
            joystickImg.rectTransform.anchoredPosition = inputVector;

            cameraMovementScript.joystickValue = inputVector;
        }
        // Update is called once per frame
        void Update()
        {

        }
    }
