using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CALVADOR;

public class AnnouncementUI : UIBase
{
    WebViewObject webViewObject;
    private Button closeButton;
    public string url = "www.announcement.example";
    protected override void InitUI()
    {
        closeButton = transform.Find("CloseBtn").GetOrAdd<Button>();
        StartCoroutine(InitWebview());
    }

    IEnumerator InitWebview()
    {
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init(CallFromJS);
#if UNITY_EDITOR_WIN || UNITY_STANDALONE_WIN
        RectTransform rectTrans = GetComponent<RectTransform>();
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(GUIManager.Instance.UICamera, transform.position);
        webViewObject.SetMargins((int)screenPos.x * 2 + 10, 0, 0, 0);
        webViewObject.SetVisibility(true);
#endif
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                yield return null;
                Debug.Log("webUrl:" + url);
                webViewObject.LoadURL(url);
                break;
            default:
                yield break;
        }
        if (Application.platform != RuntimePlatform.Android)
        {
            webViewObject.EvaluateJS(
            "window.addEventListener('load', function() {" +
            "\twindow.Unity = {" +
            "\t\tcall:function(msg) {" +
            "\t\t\tvar iframe = document.createElement('IFRAME');" +
            "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
            "\t\t\tdocument.documentElement.appendChild(iframe);" +
            "\t\t\tiframe.parentNode.removeChild(iframe);" +
            "\t\t\tiframe = null;" +
            "\t\t}" +
            "\t}}, false);");
        }
    }

    void CallFromJS(string msg)
    {
        string[] strArr = msg.Split('#');
        if (strArr.Length > 0)
        {
            Debug.Log("webMsg:" + strArr[0]);
        }
    }

    protected override void OnAddListener()
    {
        closeButton.onClick.AddListener(OnCloseBtn);
    }

    protected override void OnRemoveListener()
    {
        closeButton.onClick.RemoveListener(OnCloseBtn);
        Destroy(webViewObject.gameObject);
    }

    void OnCloseBtn()
    {
        GUIManager.Instance.PopUI();
    }

    public static void ShowUI()
    {
        GUIManager.Instance.PushUI<AnnouncementUI>("AnnouncementUI", null);
    }
}
