using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NetShoot : NetworkBehaviour
{
    public GameObject bulletPrefab;
    public Transform bulletSpawn;

    Transform cameraPos;

    Button shootPanel;

    /// <summary>
    /// Once set on the host it stays true; on a remote client it is never set, so its shots always
    /// pass false.
    /// </summary>
    bool serverIsShooting;

    RaycastHit hit;
    bool enemyVisible;

    void Start ()
    {
        shootPanel = GameObject.FindGameObjectWithTag("ShootPanel").GetComponent<Button>();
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
        // When the ray hits nothing, enemyVisible and hit keep their values from the last hit.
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
        SoundManager.instance.BallShoot();
        if (isServer && isLocalPlayer)
        {
            serverIsShooting = true;
        }
        if (!isLocalPlayer)
        {
            return;    
        }
        CmdShoot(serverIsShooting);
        
    }

    [Command]
    void CmdShoot(bool isServerShooting)
    {
        CreateBullet(isServerShooting);
        // The server spawns its own bullet and clients spawn theirs locally, so bullets are not
        // network objects and each machine simulates its own copy.
        RpcCreateBullet(isServerShooting);

    }

    [ClientRpc]
    void RpcCreateBullet(bool isServerShooting)
    {
        if (!isServer)
        {
            CreateBullet(isServerShooting);
        }
    }

    void CreateBullet(bool isServerShoot)
    {
        GameObject bullet = Instantiate (bulletPrefab, bulletSpawn.position, Quaternion.identity);

        // enemyVisible and hit are only updated for the local player, so other machines aim from
        // their own stale values and may send the bullet a different way.
        if (enemyVisible && hit.collider != null)
        {
            bullet.transform.LookAt(hit.collider.transform.position);
            bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * 100;
        }
        else
        {
            bullet.GetComponent<Rigidbody>().velocity = bulletSpawn.transform.forward * 100;
        }
        // Marks the bullet as the first player's when the host fired it.
        bullet.GetComponent<NetBullet>().isPlayer1 = isServerShoot;
        Destroy(bullet, 2.0f);
    }
}
