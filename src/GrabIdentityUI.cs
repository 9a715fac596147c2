/*
 * Builds a clickable row of job icons. ShowUI loads the child UI and sets jobs in its callback.
 * InitUI then clones the Identity template under List_Identitys once per job, sets the clone's
 * sprite through the atlas from GameData, and stores the job as the listener parameter. The click
 * handler reads that job back from the pressed object. jobs must be set before InitUI, which
 * iterates it without a null check.
 */
using protocol.v2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALVADOR;
using Object = UnityEngine.Object;

public class GrabIdentityUI : UIBase
{
    /// <summary>身份</summary>
    private Transform Identity;
    /// <summary>身份列表</summary>
    private Transform List_Identitys;

    private List<Job> jobs;

    private AtlasCollection atlas;

    private void Awake()
    {
        Identity = transform.Find("Identity");
        List_Identitys = transform.Find("List_Identitys");
        atlas = transform.GetOrAdd<AtlasCollection>();
    }

    protected override void InitUI()
    {
        base.InitUI();
        foreach (var item in jobs)
        {
            var ins = Object.Instantiate(Identity, List_Identitys);
            atlas.ChangeSprite(ins.GetOrAdd<Image>(), GameData.Instance.GetSmallJobSprite(item));
            ins.GetOrAdd<uEventListener>().PointerClicked += GrabIdentityUI_PointerClicked;
            ins.GetOrAdd<uEventListener>().parameter = item;
        }
    }

    private void GrabIdentityUI_PointerClicked(PointerEventData obj)
    {
        // The cast works because InitUI stored a Job as the parameter on each clone's listener.
        Job job = (Job)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
    }

    public static void ShowUI(List<Job> jobs)
    {
        GUIManager.Instance.LoadChildUI<GrabIdentityUI>("GrabIdentityUI", script =>
        {
            script.jobs = jobs;
        });
    }
}
