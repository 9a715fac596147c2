/*
 * Top-level UI loaded once and kept in a static field, holding face images from its grid keyed by
 * number. GetInstance loads it through GUIManager on first use and hands the instance to the
 * callback, or calls the callback at once when it is already loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CALVADOR;

public class ImageCacheUI : UIBase
{
    static ImageCacheUI cacheUI = null;

    /// <summary>
    /// 缓存表情用的ImageList 在UI界面创建的时候缓存资源，根据需要添加或者删除
    /// </summary>
    public Dictionary<int, Transform> chatImageList = new Dictionary<int, Transform>();

    public override UIType GetUIType { get { return UIType.TOP; } }

    public static void GetInstance(Action<ImageCacheUI> uiEvent)
    {
        if (cacheUI == null)
        {
            GUIManager.Instance.LoadUI<ImageCacheUI>("ImageCacheUI", (script) =>
            {
                cacheUI = script;
                if (uiEvent != null)
                    uiEvent(cacheUI);
            });

        }
        else
        {
            if (uiEvent != null)
                uiEvent(cacheUI);
        }
            
    }

    private void Awake()
    {
        SaveFaceList();
    }

    protected void SaveFaceList()
    {
        Transform grid = transform.Find("grid");
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform item = grid.GetChild(i);
            // Child names must parse as whole numbers. int.Parse throws on any other name, and Add
            // throws when two children share a number.
            int face = int.Parse(item.name);
            chatImageList.Add(face, item);
        }
    }
}
