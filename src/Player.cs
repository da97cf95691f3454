/*
 * Handles the player's weapon and super powers. The shoot buttons set a held flag that Update
 * turns into shots limited by the weapon's fire rate, while a ray from the view aims the weapon
 * pointer. ChangeWeapon swaps the weapon prefab under the holder after a short animation and
 * rereads its fire rate. SuperPower runs the camera view with time paused for one real second
 * before spawning the power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

	private RaycastHit hit;
	private Ray ray;

	public Animator weaponChangeAnim;

    private bool canShoot = true;
    private bool enemyVisible;

	//Componentes
	public Transform cameraView;
	public Transform weaponHolder;

	public Image weaponCharge;
	public GameObject[] weaponPrefab;
	//SCRIPTS
	private Weapon weaponScript;

	//Parámetros del arma
	private float fireRate;

	private float actualFireRateTime;
	private bool buttonPressed;

	private bool itsChangingWeapon;
    private int actualWeapon;

	//SUPER PODERES
	public GameObject[] superPowers;
	public Transform superPowerStartPos;
	public CameraPowerView cameraViewScript;

    public bool itsVR;
    public RaycasterIntro raycastScript;
    
	// Use this for initialization
	void Start () {
		GetInitialWeapon();

		// A stored value of 1 switches shooting to VRShoot and turns on the raycaster.
		if (PlayerPrefs.GetInt("VR_GAME") == 1)
		{
			itsVR = true;

			raycastScript.enabled = true;
        }
	}
	
	//DISPARAR
	void Update ()
	{
		if (canShoot)
        {
            if (buttonPressed)
            {
                if (itsVR == false)
                {
                    weaponScript.Shoot();
                }
                else
                {
                    weaponScript.VRShoot();
                }

                // One shot per run of the timer: holding the button with a fire rate of 0.2 gives
                // about five shots per second.
                canShoot = false;
                actualFireRateTime = 0;
            }
		}

		//CONTROL DE FIRERATE
		actualFireRateTime = actualFireRateTime + Time.deltaTime;
		if (actualFireRateTime >= fireRate)
		{
			// Only re-armed while held; after a pause longer than the rate, a new press re-arms in
			// its first frame and fires on the next.
			if (buttonPressed)
			{
				canShoot = true;
			}
		}

		//MUNICION DEL ARMA
		if (Physics.Raycast(cameraView.transform.position, cameraView.transform.forward, out hit, 300f))
		{
			
			if (weaponScript)
			{
                // Hits closer than 0.5 units, or on bullets and coins, leave the pointer
                // unchanged.
                if (hit.distance >= 0.5f)
                {
                    if (hit.collider.tag != "Bullet" && hit.collider.tag != "Coin" && hit.distance >= 0.4f)
                    {
                        weaponScript.Pointer(hit.point);
					}
                }
			}
		}
		else
		{
			// With nothing hit within 300 units, the pointer view is reset.
			weaponScript.ResetView();
		}
	}


	//OBTENER ARMA INICIAL
	void GetInitialWeapon()
	{
		GameObject newWeapon;
		newWeapon = Instantiate(weaponPrefab[0], transform.position, Quaternion.identity);
		newWeapon.transform.SetParent(weaponHolder);
		newWeapon.transform.localPosition = new Vector3(0, 0, 0);
		// Sets the world rotation, not the local one, to identity.
		newWeapon.transform.rotation = Quaternion.identity;
		weaponScript = newWeapon.GetComponent<Weapon>();
		GetWeaponParameters();
	}
	void GetWeaponParameters()
	{
		fireRate = weaponScript.fireRate;
	}

	//***************CAMBIAR ARMA
	//EFECTO PARA CAMBIAR DE ARMA ***********************************
	public void ChangeWeapon(int index)
	{
        // actualWeapon starts at 0, the prefab made in Start, so ChangeWeapon(0) does nothing
        // until another weapon has been chosen.
        if (actualWeapon != index)
        {
            weaponChangeAnim.SetTrigger("Change");
            itsChangingWeapon = true;
            StartCoroutine(ChangeWeaponAnim(index));
            actualWeapon = index;
        }	
	}
	IEnumerator ChangeWeaponAnim(int index)
	{
		// Waits for the change animation before swapping; actualWeapon was already updated, so
		// repeat calls with the same index during the wait are ignored.
		yield return new WaitForSeconds(0.35f);
		//ELIMINAR ARMA ACTUAL
		foreach (Transform weapon in weaponHolder)
		{
			Destroy(weapon.gameObject);
		}
		
		//INSTANCIAR NUEVA ARMA
		GameObject newWeapon;
		newWeapon = Instantiate(weaponPrefab[index], transform.position, Quaternion.identity);
		newWeapon.transform.SetParent(weaponHolder);
		newWeapon.transform.localPosition = new Vector3(0, 0, 0);
		newWeapon.transform.rotation = Quaternion.identity;
		weaponScript = newWeapon.GetComponent<Weapon>();
		
		GetWeaponParameters();

		yield return new WaitForSeconds(0.2f);
		itsChangingWeapon = false;
	}
	//**********************************


	public void ShootPress()
	{
		Debug.Log("boton presionado");
		buttonPressed = true;
	}
	public void ShootRelease()
	{
		buttonPressed = false;
		Debug.Log("boton soltado");
		weaponScript.Released();
	}

	//******************************SUPER PODERES **************************//

	//VR (AUTOMATICO)
	public void VRShoot()
	{
		weaponScript.VRShoot();
	}

	public void SuperPower(int index)
	{
		
		if(UI_Manager.instance.CanUsePowerUp(index))
		{
			StartCoroutine(SuperPowerDelay(index));
		}
	}
	IEnumerator SuperPowerDelay(int index)
	{
		cameraViewScript.StartView();
		// A realtime wait is used because StartView sets the time scale to 0, under which a scaled
		// wait would not end.
		yield return new WaitForSecondsRealtime(1);
		Time.timeScale = 1;
		GameObject newPower = Instantiate(superPowers[index], superPowerStartPos.position, Quaternion.identity);
	}

	public void Lost()
    {
        // Releasing the button stops any held fire.
        ShootRelease();
    }
}
