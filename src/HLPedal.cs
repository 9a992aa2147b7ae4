/*
 * A component that holds only an integer ID on its game object.
 */
using UnityEngine;

public class HLPedal : MonoBehaviour
{
    public int ID;
}
