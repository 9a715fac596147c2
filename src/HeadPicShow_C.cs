using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using protocol.v2;

/// <summary>
/// Shows a player's head picture on this object's Image: the built-in sprite for the portraits
/// UtilRankUI.GetIconByHeadName names, otherwise the photo fetched from the photo base URL (or the
/// portrait itself when it is an absolute URL). onLoaded gets whether the picture could be shown.
/// uid and extra are in the callers' form only: the picture depends on the portrait alone.
/// </summary>
public class HeadPicShow_C : MonoBehaviour
{
    string url;

    public Image uiImage { get { return transform.GetOrAdd<Image>(); } }

    public void ShowHeadPic(LocalPlayerInfo info, Action<bool> onLoaded = null)
    {
        ShowHeadPic(info.uid, info.portrait, onLoaded);
    }

    public void ShowHeadPic(RemotePlayerInfo info, Action<bool> onLoaded = null)
    {
        ShowHeadPic(info.uid, info.portrait, onLoaded);
    }

    public void ShowHeadPic(FriendData info, Action<bool> onLoaded = null)
    {
        ShowHeadPic(info.uid, info.portrait, onLoaded);
    }

    public void ShowHeadPic(int uid, string portrait, Action<bool> onLoaded = null, string extra = "")
    {
        Clean();
        string icon = UtilRankUI.GetIconByHeadName(portrait);
        if (icon != null)
        {
            uiImage.sprite = Resources.Load<Sprite>(icon);
            onLoaded?.Invoke(true);
            return;
        }
        url = Uri.IsWellFormedUriString(portrait, UriKind.Absolute) ? portrait : GameConfig.photoDownloadBaseUrl + portrait;
        StartCoroutine(LoadPic(url, onLoaded));
    }

    /// <summary>
    /// An album photo, shown at width x height when a width is given.
    /// </summary>
    public void ShowXiangCe(int uid, string url, Action<bool> onLoaded = null, string extra = "", float width = 0, float height = 0)
    {
        ShowHeadPic(uid, url, onLoaded, extra);
        if (width > 0)
        {
            uiImage.rectTransform.sizeDelta = new Vector2(width, height);
        }
    }

    /// <summary>
    /// The picture arrives as a placeholder sprite named after its URL. A download overtaken by a
    /// later ShowHeadPic or Clean does not replace the picture.
    /// </summary>
    IEnumerator LoadPic(string url, Action<bool> onLoaded)
    {
        using (var www = new WWW(url))
        {
            yield return www;
            bool success = string.IsNullOrEmpty(www.error);
            if (success && url == this.url)
            {
                Sprite photo = Resources.Load<Sprite>(url);
                photo.name = url;
                uiImage.sprite = photo;
            }
            onLoaded?.Invoke(success);
        }
    }

    public void Clean()
    {
        url = null;
        uiImage.sprite = null;
    }
}
