/*
 * Runs the rookie guide cutscenes for the current guide progress value. Awake routes the end of
 * both animation components to PlayFinish. At values 2 and 3 it also hands Play to character and
 * item cartoon delegates, which call it with a step number. Play shows the root and plays the
 * animationNames entry for that value and step. PlayFinish opens the localized dialog and freezes
 * time. Closing the dialog restores time, cuts the scene at value 1 or hides the root otherwise,
 * then passes the step to PlayFinishDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenarioLogic : HLSingleton<ScenarioLogic>
{
    public Animator animator1_1;

    public Animator animators;

    public RookieGuideDialog rookieGuideDialog;

    /// <summary>
    /// Static, so it outlives the instance; OnDestroy nulls it, dropping every subscriber.
    /// </summary>
    public static System.Action<int> PlayFinishDelegate;


    public List<string> animationNames = new List<string>();

    /// <summary>
    /// Step within the current guide value; set by Play and read by PlayFinish and
    /// HideRookieGuideDialog to pick the dialog text and the callback argument.
    /// </summary>
    private int progress = 1;

    void Awake()
    {


        // Both animation components report their end to PlayFinish, which opens the dialog.
        animator1_1.GetComponent<PlayAnimation>().PlayFinishDelegate += this.PlayFinish;
        animators.GetComponent<PlayAnimations>().PlayFinishDelegate += this.PlayFinish;
         animator1_1.gameObject.SetActive(false);
         if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 2)
         {
             // At value 2 the root starts hidden, and Play reactivates it when a character calls
             // the cartoon delegate.
             transform.root.gameObject.SetActive(false);
             CharLittleGirl_2.PlayCartoonDelegate = this.Play;
         }
         else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 3)
         {
             CharLittleGirl_3.PlayCartoonDelegate = this.Play;
             HLCharShadow_3.PlayCartoonDelegate = this.Play;
             HLItemJar_3.PlayCartoonDelegate = this.Play;
         }
        rookieGuideDialog.HideDelegate = this.HideRookieGuideDialog;
    }

    private void HideRookieGuideDialog()
    {
        // Undoes the pause that PlayFinish sets when it opens the dialog.
        Time.timeScale = 1;
        if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 1)
        {
            Singleton<CutSceneManager>.Instance.CutScene();
        }
        else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 2)
        {
            transform.root.gameObject.SetActive(false);
        }
        else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 3)
        {
            if (progress == 1)
            {
                transform.root.gameObject.SetActive(false);
            }
            else if (progress == 2)
            {
                transform.root.gameObject.SetActive(false);
            }
            else if (progress == 3)
            {
                transform.root.gameObject.SetActive(false);
            }
        }

        // Listeners receive the step that just finished, e.g. 2 after Play(2).
        if (PlayFinishDelegate != null)
        {
            PlayFinishDelegate(progress);
        }

    }


    // Use this for initialization
    void Start()
    {
        // At value 1 the first animator is shown at start; values 2 and 3 wait for Play.
        if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 1)
        {
            transform.root.gameObject.SetActive(true);
            animator1_1.gameObject.SetActive(true);
        }
        else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 3)
        {
        }
    }


    public void Play(int progress)
    {
        
        // animationNames indices are 0 and 1 for value 2, steps 1 and 2, and 2 to 4 for value 3,
        // steps 1 to 3, so value 3 needs at least five entries.
        int type = Singleton<GameDataManager>.Instance.CurRookieGuideProgress;
        this.progress = progress;
        if (type == 2)
        {
            transform.root.gameObject.SetActive(true);
            if (progress == 1)
                animators.GetComponent<PlayAnimations>().Play(animationNames[0]);
            else if (progress == 2)
                animators.GetComponent<PlayAnimations>().Play(animationNames[1]);
        }
        else if (type == 3)
        {
            transform.root.gameObject.SetActive(true);
            if (progress == 1)
                animators.GetComponent<PlayAnimations>().Play(animationNames[2]);
            else if (progress == 2)
                animators.GetComponent<PlayAnimations>().Play(animationNames[3]);
            else if (progress == 3)
                animators.GetComponent<PlayAnimations>().Play(animationNames[4]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void PlayFinish()
    {
        Debug.Log("play finish");
        // languageIds indices are 0 for value 1, 1 and 2 for value 2, steps 1 and 2, and 3 to 5
        // for value 3, steps 1 to 3.
        List<int> languageIds = Singleton<TableDataManager>.Instance.GetGameData.greetingCardGuideLanguageIDs;
        if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 1)
        {
            rookieGuideDialog.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageIds[0])  + "[-]", null);
        }
        else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 2)
        {
            if (progress == 1)
            {
                rookieGuideDialog.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageIds[1]) + "[-]", null);
            }
            else if (progress == 2)
            {
                rookieGuideDialog.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageIds[2]) + "[-]", null);
            }
        }
        else if (Singleton<GameDataManager>.Instance.CurRookieGuideProgress == 3)
        {
            if (progress == 1)
            {
                rookieGuideDialog.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageIds[3]) + "[-]", null);
            }
            else if (progress == 2)
            {
                rookieGuideDialog.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageIds[4]) + "[-]", null);
            }
            else if (progress == 3)
            {
                rookieGuideDialog.Show("[b]" + Singleton<LanguageManager>.Instance.GetLanguageString(languageIds[5]) + "[-]", null);
            }
        }

        // Pauses game time while the dialog shows; HideRookieGuideDialog sets it back to 1.
        Time.timeScale = 0;
    }


    void OnDestroy()
    {
        PlayFinishDelegate = null;
    }
}
