/*
 * Calls the AnimatorEnd callback with the animator's transform each time a state using this
 * behaviour exits.
 */
using System;
using UnityEngine;

/// <summary>
/// 动画结束
/// </summary>
public class AnimatorEndEvent : StateMachineBehaviour
{
    /// <summary>Transform 参数 为animator.transform</summary>
    public Action<Transform> AnimatorEnd;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Nothing happens when no callback is set.
        if (AnimatorEnd != null)
            AnimatorEnd(animator.transform);
    }
}
