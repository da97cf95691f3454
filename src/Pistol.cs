/*
 * Weapon that plays the laser sound and fires a bullet along its forward at fireSpeed, destroying
 * it after one second. Gravity is off unless useGravity is set.
 */
using UnityEngine;

public class Pistol : Weapon
{
    public override void Shoot()
    {
        SoundManager.instance.LaserShoot();
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, transform.rotation);
        if (!useGravity)
        {
            bullet.GetComponent<Rigidbody>().useGravity = false;
        }
        bullet.GetComponent<Rigidbody>().velocity = this.gameObject.transform.forward * fireSpeed;
        Destroy(bullet, 1f);
    }

    public override void VRShoot()
    {
        // Same as Shoot here, unlike the base VRShoot, which always drops gravity and keeps
        // bullets for 1.5 seconds.
        SoundManager.instance.LaserShoot();
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, transform.rotation);
        if (!useGravity)
        {
            bullet.GetComponent<Rigidbody>().useGravity = false;
        }
        bullet.GetComponent<Rigidbody>().velocity = this.gameObject.transform.forward * fireSpeed;
        Destroy(bullet, 1f);
    }



}
