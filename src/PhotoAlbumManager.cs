using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SimpleJSON;

/// <summary>
/// Albums as the server keeps them (the JSON array GameBackend.RequestChangePictures writes), and
/// photos taken with the camera or picked from the gallery, uploaded to the photo server.
/// </summary>
public static class PhotoAlbumManager
{
    static HttpClient http = new HttpClient();

    /// <summary>
    /// [{"index":0,"State":1,"URL":"..."}, ...] to photos keyed by index. No pictures gives an empty album.
    /// </summary>
    public static SortedDictionary<int, UserPhoto> GetGallery(string pictures)
    {
        SortedDictionary<int, UserPhoto> photos = new SortedDictionary<int, UserPhoto>();
        if (string.IsNullOrEmpty(pictures))
            return photos;
        foreach (JSONNode p in JSON.Parse(pictures).Childs)
        {
            photos[p["index"].AsInt] = new UserPhoto(p["index"].AsInt, (PhotoState)p["State"].AsInt, p["URL"]);
        }
        return photos;
    }

    public static SortedDictionary<int, UserPhoto> GetSelfGallery()
    {
        return GetGallery(DataPool.Instance.localPlayer.pictures);
    }

    /// <summary>
    /// The photos after the deleted one move up a slot, so the keys stay 0..Count-1 and the add slot
    /// (key Count) never lands on a photo.
    /// </summary>
    public static void RequestDeletePhoto(UserPhoto photo)
    {
        SortedDictionary<int, UserPhoto> photos = DataPool.Instance.myPhotos;
        List<UserPhoto> rest = photos.Values.Where(p => p.index != photo.index).ToList();
        photos.Clear();
        foreach (UserPhoto p in rest)
        {
            p.index = photos.Count;
            photos.Add(p.index, p);
        }
        GameBackend.RequestChangePictures(photos);
    }

    public static void RequestUploadPhotoByXiangJi(Action<string> callback)
    {
        CoroutineManager.Add(Upload(CameraGallery.GetImage(), callback));
    }

    public static void RequestUploadPhotoByXiangCe(Action<string> callback)
    {
        CoroutineManager.Add(Upload(CameraGallery.GetImage(), callback));
    }

    public static void RequestUploadHeadPhotoByXiangJi(Action<string> callback)
    {
        RequestUploadPhotoByXiangJi(ChangeHead(callback));
    }

    public static void RequestUploadHeadPhotoByXiangCe(Action<string> callback)
    {
        RequestUploadPhotoByXiangCe(ChangeHead(callback));
    }

    /// <summary>
    /// The head is sent as the photo's name: portraits are read as GameConfig.photoDownloadBaseUrl + name.
    /// The answer carries no head and the screens redraw from localPlayer, so the portrait is kept here.
    /// </summary>
    static Action<string> ChangeHead(Action<string> callback)
    {
        return (string url) =>
        {
            DataPool.Instance.localPlayer.portrait = url.Substring(GameConfig.photoDownloadBaseUrl.Length);
            GameBackend.RequestChangeHeadUrl(DataPool.Instance.localPlayer.portrait);
            callback(url);
        };
    }

    /// <summary>
    /// Puts the file on the photo server under a new name and calls back with its URL once stored.
    /// </summary>
    static IEnumerator Upload(string file, Action<string> callback)
    {
        string url = GameConfig.photoDownloadBaseUrl + DataPool.Instance.localPlayer.uid + "_" + DateTime.Now.Ticks + ".png";
        Task<HttpResponseMessage> put = http.PutAsync(url, new ByteArrayContent(File.ReadAllBytes(file)));
        while (!put.IsCompleted)
            yield return null;
        if (put.Status == TaskStatus.RanToCompletion && put.Result.IsSuccessStatusCode)
            callback(url);
    }
}
