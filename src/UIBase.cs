using UnityEngine;

/// <summary>
/// Base of every screen. Start runs SetUIMode, InitUI and OnAddListener, so a GUIManager callback
/// has set its fields before InitUI; OnDestroy runs OnRemoveListener.
/// </summary>
public class UIBase : MonoBehaviour
{
    public virtual UIType GetUIType { get { return UIType.NORMAL; } }

    protected void Start()
    {
        SetUIMode();
        InitUI();
        OnAddListener();
    }

    protected void OnDestroy()
    {
        OnRemoveListener();
    }

    protected virtual void SetUIMode()
    {
    }

    protected virtual void InitUI()
    {
    }

    protected virtual void OnAddListener()
    {
    }

    protected virtual void OnRemoveListener()
    {
    }

    public virtual void OnEnable()
    {
    }

    public virtual void Update()
    {
    }
}
