// Stand-in for the unity-webview plug-in's WebViewObject: holds the page it is asked to show; there is no browser here.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    Callback callback;
    string url;

    public void Init(Callback cb)
    {
        callback = cb;
    }

    public void LoadURL(string url)
    {
        this.url = url;
    }

    public void EvaluateJS(string js)
    {
    }
}
