/*
 * Plays cutscene sounds from repeated SceneEvent calls, picking the sound from a running counter.
 * PlayFinished reports to the cutscene controller and resets the counter for the next run.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLCutsceneAnimator : MonoBehaviour {

    public List<int> EventList;
    public int CurEvent = 0;
    public AudioSource AudioJump;
    public AudioSource AudioGameOver0;
    public AudioSource AudioGameOver1;
    public AudioSource AudioShoot;

    public void PlayFinished()
    {

        HLSingleton<HLCutsceneController>.Instance.PlayFinished();
        // Reset after notifying, so the next cutscene starts again at sound 0.
        CurEvent = 0;
    }

    public void PlayStart()
    {
    }

    public void SceneEvent() {
        // Calls 0 and 1 play the two game-over sounds, 2 and 11 the jump, and 3 through 10 the
        // shot, eight times. Calls past 11 are silent.
        if (CurEvent == 0)
        {
            AudioGameOver0.Play();
        }
        else if (CurEvent == 1)
        {
            AudioGameOver1.Play();
        }
        else if (CurEvent == 2)
        {
            AudioJump.Play();
        }
        else if (CurEvent >= 3 && CurEvent <= 10)
        {
            AudioShoot.Play();
        }
        else if (CurEvent == 11)
        {
            AudioJump.Play();
        }

        // Counts every call, including silent ones; the thirteenth call (CurEvent 12) plays
        // nothing and moves the counter to 13.
        CurEvent++;

    }
}
