/*
 * Sets this object's material render queue at Start; Renderer.material gives a per-object material
 * instance.
 */
using UnityEngine;

public class GameObjectRenderQueue: MonoBehaviour {
    public int renderQueue = 4000;

    void Start() {
        Renderer r = GetComponent<Renderer>();

        if (r) {
            r.material.renderQueue = renderQueue;
        }
    }
}
