/*
 * Base weapon: each frame it turns toward the last point given to Pointer or, after ResetView,
 * back to its parent's orientation, easing by 10 times the frame time. Shoot and VRShoot spawn
 * bulletPrefab at bulletSpawn moving at fireSpeed; subclasses override them and Released.
 */
using UnityEngine;

public partial class Weapon : MonoBehaviour
{
    public float fireRate;
    public float damage;
    public float fireSpeed;
    public bool useGravity;
    public GameObject bulletPrefab;
    public Transform bulletSpawn;
    /// <summary>
    /// Starts false with lookPos at zero, so before any Pointer call the weapon turns toward the
    /// world origin.
    /// </summary>
    bool lookSky;
    Vector3 lookPos;
  

    private void Update()
    {
        Rotate();
    }

    public virtual void Rotate()
    {
        if (!lookSky)
        {
            Quaternion rotation = Quaternion.LookRotation(lookPos - transform.position);
            // Slerp by 10 * deltaTime closes a share of the remaining gap each frame: at 60 frames
            // per second, about a sixth.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10 * Time.deltaTime);
        }
        else
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0f,0f,0f), 10 * Time.deltaTime);
        }
    }

    public void Pointer(Vector3 point)
    {
        lookSky = false;
        lookPos = point;
    }

    public void ResetView()
    {
        lookSky = true;
    }

    public virtual void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, transform.rotation);
        if (!useGravity)
        {
            bullet.GetComponent<Rigidbody>().useGravity = false;
        }
        bullet.GetComponent<Rigidbody>().velocity = this.gameObject.transform.forward * fireSpeed;
        Destroy(bullet, 1f);
    }

    public virtual void Released()
    {

    }

    public virtual void VRShoot()
    {
        SoundManager.instance.LaserShoot();
        // The VR shot spawns with the weapon's rotation, so it flies where the weapon aims.
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, transform.rotation);
        bullet.GetComponent<Rigidbody>().useGravity = false;
        bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * fireSpeed;
        Destroy(bullet, 1.5f);
    }
}
