// Stand-in for NGUI's UIRoot (not available here): marks the top of an NGUI hierarchy; there is no screen to scale to.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
