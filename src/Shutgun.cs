/*
 * Shotgun weapon that fires pelletCount bullets per shot. Each bullet is turned from the spawn
 * point's rotation by up to spreadAngle degrees toward a fresh random rotation. Awake fills the
 * pellets list with one entry per pellet, so pelletCount must be set before then. The VR version
 * differs only in turning gravity off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shutgun : Weapon
{
    public int pelletCount;
    public float spreadAngle;

    private List<Quaternion> pellets;

    void Awake()
    {
        pellets = new List<Quaternion>(pelletCount);
        for(int i = 0; i < pelletCount; i++)
        {
            pellets.Add(Quaternion.Euler(Vector3.zero));
        }
    }

    public override void Shoot()
    {
        SoundManager.instance.Shutgun();
        int i = 0;
        foreach(Quaternion quat in pellets.ToArray())
        {
            // The walk goes over a copy of the list, so writing each pellet's rotation back does
            // not end it: every pellet fires.
            pellets[i] = Random.rotation;
            GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, bulletSpawn.rotation);
            // RotateTowards turns at most spreadAngle degrees, so with spreadAngle 5 each pellet
            // leaves within 5 degrees of the spawn direction; a random target closer than that is
            // reached exactly.
            bullet.transform.rotation = Quaternion.RotateTowards(bullet.transform.rotation, pellets[i], spreadAngle);
            bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * fireSpeed;
            i++;
            Destroy(bullet, 1.5f);

        }
    }

    public override void VRShoot()
    {
        SoundManager.instance.Shutgun();
        int i = 0;
        foreach (Quaternion quat in pellets.ToArray())
        {
            pellets[i] = Random.rotation;
            GameObject bullet = Instantiate(bulletPrefab, bulletSpawn.position, bulletSpawn.rotation);
            bullet.GetComponent<Rigidbody>().useGravity = false;
            bullet.transform.rotation = Quaternion.RotateTowards(bullet.transform.rotation, pellets[i], spreadAngle);
            bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * fireSpeed;
            i++;
            Destroy(bullet, 1.5f);

        }
    }
}
