using UnityEngine;

/// <summary>
/// The cutscene object under HLCutsceneController's "CutScene" child. Play starts the cutscene
/// clip on the child Animator, as PlayAnimation does; the clip's events reach
/// HLCutsceneAnimator, whose last one, PlayFinished, hands the game back through
/// HLCutsceneController.PlayFinished.
/// </summary>
public class HLCutscene : MonoBehaviour
{
    /// <summary>
    /// State of the cutscene clip; when empty, the Animator's default state plays, which it enters
    /// by itself each time the cutscene object is switched on.
    /// </summary>
    public string animationName;

    Animator animator;

    public void Play()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        animator.enabled = true;
        if (!string.IsNullOrEmpty(animationName))
        {
            animator.Play(animationName);
        }
    }
}
