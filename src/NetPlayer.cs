/*
 * Exposes role checks: ImTheServer is true only for the host's own player object, and
 * ImLocalPlayer for the object this machine controls.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetPlayer : NetworkBehaviour {

    #region UnityVoids

    public bool ImTheServer()
    {
        if(isServer && isLocalPlayer)
        {
            return true;
        }
        return false;
    }
    public bool ImLocalPlayer()
    {
        if (isLocalPlayer)
        {
            return true;
        }
        return false;
    }
    #endregion
}
