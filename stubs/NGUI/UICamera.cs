// Stand-in for NGUI's UICamera (not available here): marks the camera that NGUI sends its touch events from; the host sends them instead (OnPress/OnClick messages).
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
