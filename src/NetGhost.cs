/*
 * A networked ghost that, on start, moves under the wave container and faces a random player's
 * position chosen on the server, then flies forward every frame. Server-side bullet collisions
 * lower its synced health through CmdChangeHealth, which credits the shooter and notifies NetWaves
 * on death. Touching a player instead applies fear damage to that player. Hit and death effects
 * reach every client through ClientRpcs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public partial class NetGhost : NetworkBehaviour
{
    private Transform camara;

    public GameObject hitPrefab;
    public GameObject[] ghostDiedPrefabs;
    public GameObject ghostDiedSound;

    public float ghostDamage = 0.15f;

    public Image healthBar;
    private float maxHealth = 100;
    [SyncVar (hook = "OnChangeHealth")]public int health = 100;
    
    private bool isBulletPlayer1;
    private bool itsDead;
    private Vector3 target;

    void Start()
    {
        
        gameObject.transform.parent = NetWaves.instance.ghostContainer;
        // The target is picked on the server and sent to clients by RpcTargetPos, so every copy
        // turns toward the same point.
        CmdTargetPos();
    }

    void Update()
    {
        // Moves along local forward, so the heading comes entirely from the LookAt in
        // RpcTargetPos.
        this.transform.Translate(Vector3.forward * Time.deltaTime * 2.5f);
    }

    /// <summary>
    /// With a hook, UNet does not assign the SyncVar on clients, so the hook stores the new value
    /// itself.
    /// </summary>
    void OnChangeHealth(int n)
    {
        health = n;
    }
    
    
    private  void OnCollisionEnter(Collision col)
    {   
        if(col.gameObject.tag == "Bullet" && isServer == true)
        {
            // The shooter is remembered here because CmdChangeHealth decides scoring from this
            // field.
            isBulletPlayer1 = col.gameObject.GetComponent<NetBullet>().isPlayer1;
            if (isServer == true)
            {
                // From 100 health, each bullet takes 34: 66, then 32, then -2, so the third hit
                // kills.
                CmdChangeHealth(34);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        
        Debug.Log(col.gameObject.tag);
        if (col.gameObject.tag == "Player"&& isServer ==true)//ServerDetect
        {
            // ImTheServer's result is passed as the player-1 flag, and the negative ghostDamage
            // lowers that player's fear. The ghost then counts as died without any score.
            bool whoisPlayer1 = col.gameObject.GetComponent<NetPlayer>().ImTheServer();
            Debug.Log("me pego y soy el server? "+whoisPlayer1);
            NetUI_Manager.instance.GetFear(-ghostDamage, whoisPlayer1);
            NetWaves.instance.GhostDied();
            RpcDestroyGhost();
            return;
        }
        
    }

    #region commands
   
    [Command]
    public void CmdTargetPos()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Vector3[] playerPositions = new Vector3[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            playerPositions[i] = players[i].transform.position;
        }
        // The int overload excludes the upper bound, so any index from 0 to Length-1 can be
        // chosen.
        int randInt = Random.Range(0, playerPositions.Length);
        target = playerPositions[randInt];
        RpcTargetPos(target);
    }

    [ClientRpc]
    private void RpcTargetPos (Vector3 pos)
    {
        this.transform.LookAt(pos);
    }
    
    #endregion
    
    //Health
    [Command]
    public void CmdChangeHealth(int danio)
    {   
        health = health - danio;
        // itsDead makes scoring and GhostDied run once, even if more hits arrive before the
        // destroy RPC takes effect.
        if(!itsDead)
        {
            if (health <= 0)
            {    
                itsDead = true;
                //pasarle los puntos al jugador que le pego
                if (isBulletPlayer1 == true)
                {
                    NetUI_Manager.instance.Player1Scoring();
                }
                else
                {
                    NetUI_Manager.instance.Player2Scoring();
                }
                NetWaves.instance.GhostDied();
                RpcDestroyGhost();
            }
            else
            {
            
                RpcHitGhost();
            }
        }
        
    }
    [ClientRpc]
    private void RpcHitGhost()
    {
        Instantiate(hitPrefab, this.transform.position, Quaternion.identity);
        
    }
    
    [ClientRpc]
    private void RpcDestroyGhost()
    {
        // Picks one of the death effects at random, with the upper bound excluded.
        int rand = Random.Range(0, ghostDiedPrefabs.Length);
        Instantiate(ghostDiedPrefabs[rand], this.transform.position,Quaternion.identity);
        Instantiate(ghostDiedSound, this.transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }
}
