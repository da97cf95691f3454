/*
 * Moves this camera from the player camera's spot to a fixed power-view pose and back again.
 * StartView freezes game time, switches to this camera and starts the outward blend, which Update
 * drives with unscaled time. After two seconds Update calls EndView, and the return blend then
 * runs on scaled time and hands control back to the player camera.
 */
using UnityEngine;

public partial class CameraPowerView : MonoBehaviour {

	//Componentes
	public Transform mainCameraScript;
	public Transform powerViewCameraPos;
	public Camera playerCamera;
	private Camera viewCamera;

	//BOOLS
	private bool startView;
	private bool returnView;

	private float actualTime;
	private Quaternion playerAngle;
	private Quaternion viewAngle;
	private Vector3 cameraPlayerPos;
	private Vector3 viewPos;

	void Start() 
	{
		// Captured only once, so the return blend always goes back to where the player camera
		// stood when this started.
		cameraPlayerPos = mainCameraScript.position;
		viewPos = powerViewCameraPos.position;
		viewAngle = powerViewCameraPos.rotation;
		viewCamera = GetComponent<Camera>();
	}

	void Update ()
	{
		//EFECTO AL INICIO
		if (startView)
		{
			actualTime = actualTime + Time.unscaledDeltaTime;
			// Lerp clamps its factor at 1, so between one and two seconds the camera holds still
			// at the view pose.
			transform.position = Vector3.Lerp(cameraPlayerPos, viewPos, actualTime);
			transform.rotation = Quaternion.Lerp(playerAngle, viewAngle, actualTime);

			if (actualTime >= 2)
			{
				transform.position = viewPos;
				transform.rotation = viewAngle;
				EndView();
			}
		}

		//EFECTO FINAL
		if (returnView)
		{
			actualTime = actualTime + Time.deltaTime;
			// Re-read every frame so the return ends on the player camera's current rotation.
			playerAngle = mainCameraScript.rotation;
			transform.position = Vector3.Lerp(viewPos, cameraPlayerPos, actualTime);
			transform.rotation = Quaternion.Lerp(viewAngle, playerAngle, actualTime);

			if (actualTime >= 1)
			{
				transform.position = cameraPlayerPos;
				transform.rotation = mainCameraScript.rotation;
				returnView = false;
				viewCamera.enabled = false;
				playerCamera.enabled = true;
			}
		}
	}

	public void StartView()
	{
        Time.timeScale = 0;
		viewCamera.enabled = true;
		playerCamera.enabled = false;
		startView = true;
		returnView = false;
		actualTime = 0;
		playerAngle = mainCameraScript.rotation;
	}

	public void EndView()
	{
		startView = false;
		returnView = true;
		actualTime = 0;
	}
}
