/*
 * Data-only component holding an integer named arma for other code to read.
 */
using UnityEngine;

public class Grab : MonoBehaviour {

    public int arma;

}
