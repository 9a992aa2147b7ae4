/*
 * Each frame while visible, places this object above its parent by the parent's height plus 0.2,
 * taken from HLEnemy bounds or a child named Model, so a parent 1.8 tall puts it 2.0 up; it then
 * faces the main camera.
 */
using UnityEngine;

public class HLUIFaceToCamera : MonoBehaviour {
	// Use this for initialization
    void Update()
    {
        if (!GetComponent<Renderer>().isVisible)
        {
            return;
        }
        Vector3 size;
        if (transform.parent.GetComponent<HLEnemy>())
            size = transform.parent.GetComponent<HLEnemy>().GetBounds().size;
        else
            size = this.transform.parent.FindChild("Model").transform.GetComponent<Renderer>().bounds.size;
        
        Vector3 pos = transform.parent.position;
        pos.y += (size.y + 0.2f);
        transform.position = pos;  
        transform.LookAt(Camera.main.transform);
    }
}
