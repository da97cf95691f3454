/*
 * A virtual joystick. Touches on the background image become a direction of length at most 1,
 * which moves the knob image. The direction is written to the single-player camera script if one
 * is set, otherwise to the networked one. Releasing the touch resets both to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	public Image bgImg;
	public Image joystickImg;
	private Vector3 inputVector;

	public CameraMovement cameraMovementScript;
    public NetCameraMovement netCameraMovementScript;

	void Start ()
	{
		
	}
	
	public virtual void OnPointerDown(PointerEventData ped)
	{
		// A press is handled like a drag so a tap registers at once.
		OnDrag(ped);
	}

	public virtual void OnDrag(PointerEventData ped)
	{
		Vector2 position;

		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out position))
		{
			position.x = position.x / bgImg.rectTransform.sizeDelta.x;
			position.y = position.y / bgImg.rectTransform.sizeDelta.y;

			// Screen y goes to z; with a centred pivot, a touch 50 px right of centre on a 200 px
			// pad gives 0.25, doubled to 0.5.
			inputVector = new Vector3(position.x * 2 + 0, 0, position.y * 2 - 0);

            // Corners would exceed 1, e.g. (0.8, 0, 0.8) has length 1.13 and becomes about (0.71,
            // 0, 0.71).
            inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;
            
			joystickImg.rectTransform.anchoredPosition = new Vector3(inputVector.x * (bgImg.rectTransform.sizeDelta.x / 2), inputVector.z * (bgImg.rectTransform.sizeDelta.y / 2));
			if (cameraMovementScript != null)
            {
                cameraMovementScript.joystickValue = inputVector;
            }
            else
            {
                netCameraMovementScript.joystickValue = inputVector;
            }
		}
	}

	public virtual void OnPointerUp(PointerEventData ped)
	{
		inputVector = Vector3.zero;
		joystickImg.rectTransform.anchoredPosition = inputVector;
        if (cameraMovementScript != null)
        {
            cameraMovementScript.joystickValue = inputVector;
        }
        else
        {
            netCameraMovementScript.joystickValue = inputVector;
        }
    }
}
