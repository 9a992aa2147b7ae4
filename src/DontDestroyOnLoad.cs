/*
 * Keeps this object alive across scene loads once its Start has run.
 */
using UnityEngine;

public class DontDestroyOnLoad: MonoBehaviour {
    void Start() {
        DontDestroyOnLoad(gameObject);
    }
}
