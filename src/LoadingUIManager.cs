using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// The overlays of the network wait and of matchmaking, in the UI's top layer. The match overlay's
/// exit button, shown on request, asks the server to leave the queue; the overlay closes when the
/// server says so.
/// </summary>
public class LoadingUIManager : UIBase
{
    static LoadingUIManager loading;
    static LoadingUIManager matchLoading;

    public override UIType GetUIType { get { return UIType.TOP; } }

    public static void showLoading()
    {
        if (loading == null)
        {
            GUIManager.Instance.LoadUI<LoadingUIManager>("LoadingUI", script => loading = script);
            loading.transform.Find("Lbl_msg").SetText("加载中...");
        }
    }

    public static void closeLoading(bool success)
    {
        if (loading != null)
        {
            Destroy(loading.gameObject);
            loading = null;
        }
    }

    public static void showMatchLoading(bool showExit)
    {
        if (matchLoading == null)
        {
            GUIManager.Instance.LoadUI<LoadingUIManager>("MatchLoadingUI", script => matchLoading = script);
            matchLoading.transform.Find("Lbl_msg").SetText("正在匹配...");
            matchLoading.transform.Find("Btn_Exit/Text").SetText("退出匹配");
            matchLoading.transform.Find("Btn_Exit").GetOrAdd<Button>().onClick.AddListener(GameBackend.RequestExitAlgorithm);
        }
        matchLoading.transform.Find("Btn_Exit").SetActive(showExit);
    }

    public static void CloseMatchLoading()
    {
        if (matchLoading != null)
        {
            Destroy(matchLoading.gameObject);
            matchLoading = null;
        }
    }
}
