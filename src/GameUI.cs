using UnityEngine;

public class GameUI : MonoBehaviour {

    public Canvas canvas;

	// Use this for initialization
	void Start () {

        // Overwrites any Canvas assigned in the Inspector with the one on this object.
        canvas = GetComponent<Canvas>();

	}

    public void LoadingFinish()
    {

    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy()
    {
    }

    
}
