/*
 * Plays the named Animator state on a child after delay seconds, started once from Start when both
 * a name and an animator exist. PlayFinish calls PlayFinishDelegate when one is set.
 */
using System;
using UnityEngine;
using System.Collections;

public class PlayAnimation : MonoBehaviour
{
    public float delay;
    public string animationName;
    
    Animator animator;
    public Action PlayFinishDelegate;

    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        if (!string.IsNullOrEmpty(animationName) && animator)
        {
            StartCoroutine(Play());

        }
    }

    void Update()
    {
        if (animator && animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer." + animationName))
        {
        }
    }

    IEnumerator Play()
    {
        yield return (new WaitForSeconds(delay));
        // Enabling first lets the animator stay disabled until the delay ends.
        animator.enabled = true;
        animator.Play(animationName);
    }

    void PlayFinish()
    {
        if (PlayFinishDelegate != null)
            PlayFinishDelegate();
    }
}
