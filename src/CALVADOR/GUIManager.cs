using System;
using System.Collections.Generic;
using UnityEngine;

namespace CALVADOR
{
    /// <summary>
    /// Opens screens by prefab name under one UI root that outlives scene loads. Each instance is
    /// named as its prefab and gets its screen component; the callback runs after Awake and before
    /// Start. LoadUI replaces the main screen unless told not to; child screens go under the top
    /// pushed screen, else the main screen; TOP screens go to the "Top" layer, which stays last.
    /// </summary>
    public class GUIManager : MonoBehaviour
    {
        static GUIManager instance;

        public static GUIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject root = new GameObject("UIRoot");
                    DontDestroyOnLoad(root);
                    instance = root.AddComponent<GUIManager>();
                }
                return instance;
            }
        }

        Transform top;
        GameObject mainUI;
        List<GameObject> stack = new List<GameObject>();

        void Awake()
        {
            top = new GameObject("Top").transform;
            top.SetParent(transform, false);
        }

        public void LoadUI<T>(string prefab, Action<T> onLoaded = null, bool closeCurrent = true) where T : UIBase
        {
            T script = Create<T>(prefab, transform);
            if (script.GetUIType == UIType.TOP)
            {
                script.transform.SetParent(top, false);
            }
            else if (closeCurrent)
            {
                if (mainUI != null)
                {
                    Destroy(mainUI);
                }
                stack.Clear();
                mainUI = script.gameObject;
            }
            top.SetAsLastSibling();
            if (onLoaded != null)
            {
                onLoaded(script);
            }
        }

        public void ShowChildUI<T>(string prefab, Action<T> onCreated = null) where T : UIBase
        {
            T script = Open<T>(prefab, Current()) ?? Create<T>(prefab, Current());
            if (onCreated != null)
            {
                onCreated(script);
            }
        }

        // A child screen already open is shown again, not opened a second time. Room tips are new each time: the
        // new one fills itself in InitUI and closes the last (RoomTipUI).
        T Open<T>(string prefab, Transform parent) where T : UIBase
        {
            foreach (Transform child in parent)
            {
                if (child.name == prefab && child.GetComponent<T>() != null && !(child.GetComponent<T>() is RoomTipUI))
                {
                    return child.GetComponent<T>();
                }
            }
            return null;
        }

        public void LoadChildUI<T>(string prefab, Action<T> onLoaded) where T : UIBase
        {
            ShowChildUI<T>(prefab, onLoaded);
        }

        public void PushUI<T>(string prefab, Action<T> onCreated = null) where T : UIBase
        {
            T script = Create<T>(prefab, Current());
            stack.Add(script.gameObject);
            if (onCreated != null)
            {
                onCreated(script);
            }
        }

        public void PopUI()
        {
            stack.RemoveAll(ui => ui == null);
            if (stack.Count > 0)
            {
                Destroy(stack[stack.Count - 1]);
                stack.RemoveAt(stack.Count - 1);
            }
        }

        Transform Current()
        {
            stack.RemoveAll(ui => ui == null);
            if (stack.Count > 0)
            {
                return stack[stack.Count - 1].transform;
            }
            return mainUI != null ? mainUI.transform : transform;
        }

        T Create<T>(string prefab, Transform parent) where T : UIBase
        {
            GameObject ui = Instantiate(Resources.Load<GameObject>(prefab), parent);
            ui.name = prefab;
            return ui.GetOrAdd<T>();
        }
    }
}
