// Stand-in for UnityEngine's StateMachineBehaviour (no engine here): a script on an Animator state; the stand-in Animator calls it when the state is entered, each frame while it stays, and when it is left.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
