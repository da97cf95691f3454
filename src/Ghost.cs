/*
 * A ghost enemy that turns once toward the camera, flies straight ahead and triggers an attack
 * animation at random intervals. Bullets lower its health through DamageGhost, which shows a hit
 * effect and a delayed damage text until the ghost dies with score, coins and a wave notice.
 * Touching the player instead adds fear and gives no score or coins. Freeze halts its movement and
 * animation for five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ghost : MonoBehaviour {

	private Transform camara;

	public GameObject[] ghostDiedPrefabs;
	public GameObject hitPrefab;

	//COINS
	public GameObject coinsSpawner;

	[Header("Vida inicial del fantasma")]
	public float maxHealth = 100;
	private float health;

	public GameObject ghostDiedSound;

	private bool ghostHasNoHealth;

	//PARA CREDITS SCENE. TEXTO DE DAÑO
	public GameObject damagePrefab;
	public Transform canvas;
    public bool recieveDamage = false;

	//CONGELAMIENTO
	private bool freeze;
	private float freezeTimer;
	private float freezeMaxTime = 5;

	void Start ()
	{
        
        camara = CameraMovement.instance.transform;

		// Faces the camera only here, so the Translate in Update keeps it on this line even if the
		// camera moves later.
		transform.LookAt(camara);
		health = maxHealth;

		anim = GetComponentInChildren<Animator>();
		NewAttackTime();
	}

    //COSAS CONGELAMIENTO Y OTRAS
	void Update()
	{
		//CONGELAMIENTO
		if (freeze)
		{
			freezeTimer = freezeTimer + Time.deltaTime;
			if (freezeTimer >= freezeMaxTime)
			{
				freezeTimer = 0;
				freeze = false;
				anim.speed = 1;
			}
		}
		else
		{
			// Two units per second along its local forward; the attack timer below keeps running
			// while frozen.
			transform.Translate(Vector3.forward * Time.deltaTime * 2);
		}

		//TIEMPO PARA ATACAR
		attackActualTime = attackActualTime + Time.deltaTime;
		if (attackActualTime >= attackTime)
		{
			AttackAnimation();
		}
	}


	//ANIMACION DE ATAQUE
	[Header("Danio del fantasma, 0 - 100")]
	public float ghostDamage = 15;
	private float attackActualTime;
	private float attackTime;
	private Animator anim;

	void NewAttackTime()
	{
		// Float Range includes both ends, so the wait is between 2 and 5.0001 seconds.
		attackTime = Random.Range(2f, 5.0001f);
	}
	void AttackAnimation()
	{
		anim.SetTrigger("attack");
		attackActualTime = 0;
		NewAttackTime();
	}


	//COSAS DE DA!O ***
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Bullet")
		{
			DamageGhost(col.gameObject.GetComponent<Bullet>().damage);
			Destroy(col.gameObject);
		}
	}

   void OnTriggerEnter(Collider col)
	{
		//IMPACTARA EL JUGADOR AQUI
		if (col.gameObject.tag == "Player")
		{
			DamagePlayer();
		}

		//EN TEST SCENE, COLISIONES
		Debug.Log("AY!");
		if (col.gameObject.tag == "Bullet")
		{
			DamageGhost(col.gameObject.GetComponent<Bullet>().damage);
			Destroy(col.gameObject);
		}
	}


	//FUNCION DE DISPAROS DEL JUGADOR
	public void DamageGhost(int damage)
	{
		health = health - damage;
		// The flag stops a second kill in the same frame, since Destroy only takes effect at the
		// end of the frame.
		if (health <= 0 && ghostHasNoHealth == false)
		{
			DestroyGhost();
			return;
		}

		Instantiate(hitPrefab, transform.position, Quaternion.identity);
		StartCoroutine(WaitToAppearDmg());
	}

	//PARA EL SUPERPODER DE LA ESCOPETA
	public void Freeze()
	{
		freeze = true;
		anim.speed = 0;
	}

	//PARA EL CANYON
	public void Explode()
	{
		DestroyGhost();
	}
	void DestroyGhost()
	{
		ghostHasNoHealth = true;
		UI_Manager.instance.Scoring();
		Waves.instance.GhostDied();
		// Picks any index of ghostDiedPrefabs, so the array must not be empty.
		int goDie = Random.Range(0, ghostDiedPrefabs.Length);
		Instantiate(ghostDiedPrefabs[goDie], transform.position, Quaternion.identity);
		Instantiate(ghostDiedSound, transform.position, Quaternion.identity);
		Instantiate(coinsSpawner, transform.position, Quaternion.identity).GetComponent<CoinSpawner>().CoinsToSpawn(3);
		Destroy(this.gameObject);
	}


	//FUNCION DE DAÑO AL JUGADOR
	void DamagePlayer()
	{
		ghostHasNoHealth = true;
		
		// Fear is given as a fraction: the default damage of 15 becomes 0.15.
		UI_Manager.instance.GetFear(ghostDamage/100);
		Waves.instance.GhostDied();
		int goDie = Random.Range(0, ghostDiedPrefabs.Length);
		Instantiate(ghostDiedSound, transform.position, Quaternion.identity);
		Instantiate(ghostDiedPrefabs[goDie], transform.position, Quaternion.identity);
		Destroy(this.gameObject);
	}


	//PARA ELIMINAR LOS FANTASMAS AL HABER GANADO LA PARTIDA
	public void EndGameDestroyGhost()
	{
		// Only a death effect: no score, sound, coins or wave notice.
		int goDie = Random.Range(0, ghostDiedPrefabs.Length);
		Instantiate(ghostDiedPrefabs[goDie], transform.position, Quaternion.identity);
		Destroy(this.gameObject);
	}

	// SOLO SE CREA UN TEXTO DE DAÑO POR IMPACTO

	IEnumerator WaitToAppearDmg()
	{
		// While one text is pending, further hits inside the window add no text; the one shown
		// after 0.08 s carries the health left at that moment.
		if (recieveDamage == true)
		{
			yield return null;
		}
		else
		{
			recieveDamage = true;
			yield return new WaitForSeconds(0.08f);
			
			CreateDamage();
			recieveDamage = false;
		}
	}

	//Instanciar daño
	void CreateDamage()
	{
		GameObject newDamage;
		newDamage = Instantiate(damagePrefab, canvas.position, canvas.rotation);
		// Passes the remaining health, not the damage of the hit.
		newDamage.GetComponent<GhostDmg>().Separate(health);
		newDamage.transform.SetParent(canvas);
		newDamage.transform.localPosition = Vector3.zero;
		newDamage.GetComponent<Animator>().enabled = true;
		Destroy(newDamage, 0.5f);
	}
}
