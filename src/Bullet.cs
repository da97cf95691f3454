/*
 * Data-only component holding the damage value of a bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public int damage;

}
