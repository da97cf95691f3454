/*
 * Lets the local player fire bullets at what the camera faces. Update casts a 300-unit ray from
 * the player along the camera's forward direction and notes whether it hit a "Ghost" collider. A
 * click on the shoot panel sends a Command with the shooter's role and that target. The server and
 * every other client then build their own bullet aimed the same way.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NetShoot : NetworkBehaviour
{
    public GameObject bulletPrefab;
    public Transform bulletSpawn;

    Transform cameraPos;

    Button shootPanel;

    bool serverIsShooting;

    RaycastHit hit;
    bool enemyVisible;

    void Start ()
    {
        shootPanel = GameObject.FindGameObjectWithTag("ShootPanel").GetComponent<Button>();
        // Each player object registers Shoot on this one panel, so a click calls Shoot on all of
        // them; the isLocalPlayer check lets only the owner fire.
        shootPanel.onClick.AddListener(Shoot);

        cameraPos = GetComponentInChildren<NetCameraMovement>().transform;
    }


    void Update ()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        Debug.DrawRay(transform.position,cameraPos.forward *300, Color.red);
        // When the ray hits nothing, enemyVisible keeps its value from the last hit, but hit is
        // cleared, so a shot then flies straight.
        if (Physics.Raycast(transform.position, cameraPos.forward, out hit, 300))
        {
            if(hit.collider.tag == "Ghost")
            {
                enemyVisible = true;
            }
            else
            {
                enemyVisible = false;
            }
        }
    }

    void Shoot ()
    {
        if (isServer && isLocalPlayer)
        {
            // Only the host's own player sets this, and nothing resets it, so its later shots also
            // carry true.
            serverIsShooting = true;
        }
        if (!isLocalPlayer)
        {
            return;    
        }
        SoundManager.instance.BallShoot();
        // The shooter's own target travels with the shot, so every machine aims its copy the same
        // way.
        CmdShoot(serverIsShooting, enemyVisible && hit.collider != null ? hit.collider.gameObject : null);
        
    }

    [Command]
    void CmdShoot(bool isServerShooting, GameObject target)
    {
        CreateBullet(isServerShooting, target);
        RpcCreateBullet(isServerShooting, target);

    }

    [ClientRpc]
    void RpcCreateBullet(bool isServerShooting, GameObject target)
    {
        if (!isServer)
        {
            CreateBullet(isServerShooting, target);
        }
    }

    void CreateBullet(bool isServerShoot, GameObject target)
    {
        // Each machine instantiates its own copy; nothing is spawned over the network.
        GameObject bullet = Instantiate (bulletPrefab, bulletSpawn.position, Quaternion.identity);

        if (target != null)
        {
            bullet.transform.LookAt(target.transform.position);
            bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * 100;
        }
        else
        {
            bullet.GetComponent<Rigidbody>().velocity = bulletSpawn.transform.forward * 100;
        }
        bullet.GetComponent<NetBullet>().isPlayer1 = isServerShoot;
        // At 100 units per second for 2 seconds, a bullet covers at most 200 units, less than the
        // 300-unit aiming ray.
        Destroy(bullet, 2.0f);
    }
}
