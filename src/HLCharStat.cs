/*
 * Stores an integer HP value as a Unity component.
 */
using UnityEngine;

public class HLCharStat : MonoBehaviour {
    public int HP;
}
