using UnityEngine;

[ExecuteInEditMode]
public class HLEAutoCam : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }
	
    // Update is called once per frame
    void Update() {
        // Does something only in the editor outside play mode, keeping the camera target on the
        // girl.
        if (!Application.isPlaying) {
            transform.GetComponent<HLCameraController>().Target = HLSingleton<HLGameController>.Instance.LittleGirl;
        }      
    }
}
