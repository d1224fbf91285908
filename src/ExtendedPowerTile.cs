/*
 * Holds a voltage value, 1 by default, with no behaviour of its own.
 */
using UnityEngine;

public class ExtendedPowerTile : MonoBehaviour {
    public int Voltage = 1;
}
