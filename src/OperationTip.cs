/*
 * Attaches show and hide rules to a UI object, driven by the room mode's execGameNotifyEvent.
 * AddOperationButton gets or adds the component and calls Init, which stores two OperProcessType
 * lists and two predicates, then subscribes. On each notify the disable rules run first and the
 * enable rules second, so when both match, the object ends active. A null or empty list acts on
 * every notify without asking its predicate: an empty disable list hides the object and an empty
 * enable list shows it, so with both empty the object is shown every time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using System;

/// <summary>
/// 玩家操作提示框
/// 设置条件
/// 可以设置多个消失的条件
/// </summary>
public class OperationTip : MonoBehaviour
{
    /// <summary>
    /// Values are compared with the notify's operProcess. None matches any notify.
    /// </summary>
    private List<OperProcessType> disableConditions = new List<OperProcessType>();
    /// <summary>
    /// Matches the same way as disableConditions, but a match with a true EnableReturn shows the
    /// object.
    /// </summary>
    private List<OperProcessType> enableConditions = new List<OperProcessType>();
    /// <summary>
    /// Called only after a disable condition matches. If it returns false, the loop moves on to the
    /// next condition.
    /// </summary>
    private Func<bool> DisableReturn;
    private Func<bool> EnableReturn;

    public List<OperProcessType> DisableConditions
    {
        get
        {
            return disableConditions;
        }

        set
        {
            disableConditions = value;
        }
    }

    public List<OperProcessType> EnableConditions
    {
        get
        {
            return enableConditions;
        }

        set
        {
            enableConditions = value;
        }
    }

    public void Init(List<OperProcessType> disables, List<OperProcessType> enables, Func<bool> disableReturn, Func<bool> enableReturn)
    {
        DisableConditions = disables;
        EnableConditions = enables;
        DisableReturn = disableReturn;
        EnableReturn = enableReturn;
        // It subscribes only when the current mode is a RoomMode; otherwise this component never
        // reacts to notifies.
        RoomMode mode = GameMode.currentMode as RoomMode;
        if (mode != null)
        {
            mode.execGameNotifyEvent += OnExecGameNotifyEvent;
        }
    }

    private void OnExecGameNotifyEvent(protocol.v2.ExecGameNotify obj)
    {
        // Unity's == reports a destroyed component as null. If the event fires after destruction,
        // the handler unsubscribes from the current mode and returns without touching gameObject.
        if (this == null)
        {
            RoomMode mode = GameMode.currentMode as RoomMode;
            if (mode != null)
            {
                mode.execGameNotifyEvent -= OnExecGameNotifyEvent;
            }
            return;
        }
        if (DisableConditions == null || DisableConditions.Count == 0)
        {
            if (gameObject)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // The loop stops at the first condition whose predicate allows hiding, and later
            // conditions are not checked.
            foreach (var item in DisableConditions)
            {
                if (IsTestConditionDisable(item, obj))
                {
                    break;
                }
            }
        }

        if (EnableConditions == null || EnableConditions.Count == 0)
        {
            if (gameObject)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (var item in EnableConditions)
            {
                if (IsTestConditionEnable(item, obj))
                {
                    break;
                }
            }
        }
    }

    private bool IsTestConditionEnable(OperProcessType enableCondition, protocol.v2.ExecGameNotify obj)
    {
        // None matches any notify. Any other value must equal the notify's operProcess integer.
        if (enableCondition == OperProcessType.None || obj.data.operProcess == (int)enableCondition)
        {
            if (EnableReturn())
            {
                if (gameObject)
                {
                    gameObject.SetActive(true);
                }
                return true;
            }
        }
        return false;
    }

    private bool IsTestConditionDisable(OperProcessType disableCondition, protocol.v2.ExecGameNotify obj)
    {
        if (disableCondition == OperProcessType.None || obj.data.operProcess == (int)disableCondition)
        {
            if (DisableReturn())
            {
                if (gameObject)
                {
                    gameObject.SetActive(false);
                }
                return true;
            }
        }
        return false;
    }


    private void OnEnable()
    {

    }

    /// <summary>
    /// It detaches from whatever mode is current at destroy time.
    /// </summary>
    private void OnDestroy()
    {
        RoomMode mode = GameMode.currentMode as RoomMode;
        if (mode != null)
        {
            mode.execGameNotifyEvent -= OnExecGameNotifyEvent;
        }
    }

    public static void AddOperationButton(Transform tran, List<OperProcessType> disables, List<OperProcessType> enables, Func<bool> disableReturn, Func<bool> enableReturn)
    {
        tran.GetOrAdd<OperationTip>().Init(disables, enables, disableReturn, enableReturn);
    }
}
