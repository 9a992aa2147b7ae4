using UnityEngine;
/// <summary>
/// 动画事件
/// </summary>
public class HLAnimStep : MonoBehaviour {

	// Use this for initialization
    public AudioSource _Audio;
	void Awake () {
        _Audio = GetComponent<AudioSource>();	
	}

    /// <summary>
    /// Called from animation events; it requires an AudioSource on the same object.
    /// </summary>
    public void PlaySound()
    {
        _Audio.Play();
    }
}
