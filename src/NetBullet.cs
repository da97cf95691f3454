/*
 * Carries the shooter flag that NetGhost reads to award points.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetBullet : NetworkBehaviour
{
    public bool isPlayer1;
}
