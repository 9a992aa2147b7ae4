/*
 * RestartGame reloads the scene named prototype0.
 */
using UnityEngine;

public class HLUIGameOverButton : MonoBehaviour {
    public void RestartGame()
    {
        Application.LoadLevel("prototype0");
    }
}
