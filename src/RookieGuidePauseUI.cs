/*
 * Pause menu for the tutorial. Pause freezes time, hides the game UI and swaps its own button for
 * resume and quit. Resume reverses this, and quit restores time before loading the LogIn scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RookieGuidePauseUI : MonoBehaviour
{

    public GameObject pauseBtn, resumeBtn, quitBtn;
    public GameObject gameUI;

    // Use this for initialization
	void Start ()
    {
        UIEventListener.Get(pauseBtn).onClick = OnClickPause;
        UIEventListener.Get(resumeBtn).onClick = OnClickResume;
        UIEventListener.Get(quitBtn).onClick = OnClickQuit;
        resumeBtn.SetActive(false);
        quitBtn.SetActive(false);
    }

    void OnClickPause(GameObject go)
    {
        // A time scale of 0 stops FixedUpdate and zeroes deltaTime, halting movement, stamina and
        // timed waits.
        Time.timeScale = 0;
        pauseBtn.SetActive(false);
        resumeBtn.SetActive(true);
        quitBtn.SetActive(true);
        gameUI.SetActive(false);

    }

    void OnClickResume(GameObject go)
    {
        Time.timeScale = 1;
        pauseBtn.SetActive(true);
        resumeBtn.SetActive(false);
        quitBtn.SetActive(false);
        gameUI.SetActive(true);
    }

    void OnClickQuit(GameObject go)
    {
        // Time scale is global and outlasts a scene load, so it is reset first to keep the next
        // scene from starting frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("LogIn");
        pauseBtn.SetActive(true);
        resumeBtn.SetActive(false);
        quitBtn.SetActive(false);
    }
}
