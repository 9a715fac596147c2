/*
 * Shows two candidate jobs as images and sends the one the player taps through
 * GameBackend.PlayerExecRequest with DaoZeiXuanPai, then closes. ShowUI loads the panel and calls
 * SetData. SetData parses the two job ids and sets both images through roomUI's atlas collection.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class ThiefSelectJobUI : UIBase
{

    private Transform Img_job1;
    private Transform Img_job2;

    private int firstJob;
    private int secondJob;

    void Awake()
    {
        Img_job1 = transform.Find("Img_job1");
        Img_job2 = transform.Find("Img_job2");
    }

    /// <summary>
    /// jobs must hold two integers separated by a comma; for example "3,5" gives firstJob 3 and
    /// secondJob 5. A missing second part throws at the index, and a part that is not a number
    /// throws in int.Parse.
    /// </summary>
    public void SetData(string jobs, RoomUI roomUI)
    {
        string[] parts = jobs.Split(',');
        firstJob = int.Parse(parts[0]);
        secondJob = int.Parse(parts[1]);
        // Uses GetComponent, so it relies on an Image already being present on each child.
        roomUI.atlasCollection.ChangeSprite(Img_job1.GetComponent<Image>(), GameData.Instance.GetJobSprite((Job)firstJob));
        roomUI.atlasCollection.ChangeSprite(Img_job2.GetComponent<Image>(), GameData.Instance.GetJobSprite((Job)secondJob));
    }

    /// <summary>
    /// 添加事件监听
    /// </summary>
    protected override void OnAddListener()
    {
        Img_job1.GetOrAdd<uEventListener>().PointerClicked += OnImg_job1Click;
        Img_job2.GetOrAdd<uEventListener>().PointerClicked += OnImg_job2Click;
    }

    protected override void OnRemoveListener()
    {
        Img_job1.GetOrAdd<uEventListener>().PointerClicked -= OnImg_job1Click;
        Img_job2.GetOrAdd<uEventListener>().PointerClicked -= OnImg_job2Click;
    }

    private void OnImg_job1Click(UnityEngine.EventSystems.PointerEventData obj)
    {
        GameBackend.PlayerExecRequest(PlayerExecType.DaoZeiXuanPai, firstJob);
        // The panel is destroyed right after sending, so it closes after a single choice.
        Destroy(this.gameObject);
    }

    private void OnImg_job2Click(UnityEngine.EventSystems.PointerEventData obj)
    {
        GameBackend.PlayerExecRequest(PlayerExecType.DaoZeiXuanPai, secondJob);
        Destroy(this.gameObject);
    }

    public static void ShowUI(string data, RoomUI roomUI)
    {
        GUIManager.Instance.LoadChildUI<ThiefSelectJobUI>("ThiefSelectJobUI", (script) =>
        {
            script.SetData(data, roomUI);
        });
    }
}
