/*
 * Wraps an Animator found in its children. Play activates the object and starts the named state.
 * PlayFinish invokes PlayFinishDelegate when it is set.
 */
using UnityEngine;

public class PlayAnimations : MonoBehaviour
{

    private string animationName;

    private Animator animator;

    public System.Action PlayFinishDelegate = null;


    private void Start()
    {
        animator = GetComponentInChildren<Animator>();
    }

    private void Update()
    {

        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Base Layer." + animationName))
        {
           
        }

    }


    public void Play(string name)
    {
        // Play may run before Start has looked up the Animator, so it is fetched here as well.
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        gameObject.SetActive(true);
        animationName = name;
        animator.enabled = true;
        animator.Play(animationName);
    }


    private void PlayFinish()
    {
        if (PlayFinishDelegate != null)
        {
            PlayFinishDelegate();
        }
    }

}
