/*
 * Swaps the main camera and light for a child cutscene object and back. Play hides the main light,
 * the camera and the game UI, then starts the cutscene. PlayFinished restores them all and starts
 * the BigDaddyNormal stage.
 */
using UnityEngine;

public class HLCutsceneController : HLSingleton<HLCutsceneController>
{
    public GameObject CutScene;

    public Camera MainCamera;
    public GameObject MainLight;

    void Awake()
    {
        // A child named CutScene must exist, or the .gameObject access throws. It stays hidden
        // until Play.
        CutScene = transform.FindChild("CutScene").gameObject;
        MainCamera = Camera.main;

        CutScene.SetActive(false);
    }

    public void Play()
    {
        MainLight.SetActive(false);
        MainCamera.gameObject.SetActive(false);
        CutScene.SetActive(true);
        CutScene.GetComponent<HLCutscene>().Play();

        HLSingleton<HLGameUI>.Instance.gameObject.SetActive(false);
    }

    public void PlayFinished()
    {
        MainLight.SetActive(true);
        MainCamera.gameObject.SetActive(true);
        CutScene.SetActive(false);
        HLSingleton<HLGameController>.Instance.StartStage(HLGameController.HLGameStage.BigDaddyNormal);

        HLSingleton<HLGameUI>.Instance.gameObject.SetActive(true);
    }
}
