/*
 * Weapon whose shot launches bulletPrefab along the weapon's forward at fireSpeed, with no sound
 * and no timed destroy.
 */
using UnityEngine;

public class GreanadeWeapon : Weapon
{
    public override void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, transform.rotation);
        bullet.GetComponent<Rigidbody>().velocity = this.gameObject.transform.forward * fireSpeed;
        if (!useGravity)
        {
            bullet.GetComponent<Rigidbody>().useGravity = false;
        }
    }
}
