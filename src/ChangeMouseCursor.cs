/*
 * Holds a cursor texture, cursor mode and hotspot for the inspector; Start does nothing with them.
 */
using UnityEngine;

public class ChangeMouseCursor : MonoBehaviour {
    public Texture2D mouseTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;
    void Start () {
    }

}
