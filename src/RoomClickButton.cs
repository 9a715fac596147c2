/*
 * Shows one room row: room number, seat count, name, waiting or playing state, and role icons from
 * a BaseRoomInfo. Awake caches the labels, and Start subscribes the row's click. SetData fills the
 * labels and stores the room info. A click shows a loading indicator and asks the backend to enter
 * the stored room, so SetData must run before the row is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CALVADOR;
//点击房间的

public class RoomClickButton : MonoBehaviour
{
	/// <summary>
	/// Set by SetData and read on click for its roomId.
	/// </summary>
	private protocol.v2.BaseRoomInfo baseRoomInfo;
	private MainUI mainUI;

	Transform Lbl_roomNum;      //房间号
    Transform Lbl_PlayerNum;    //玩家人数
    Transform Lbl_HouseName;    //房间名
    Transform Lbl_Waiting;      //等待中
    Transform Lbl_Playing;      //游戏中
    Transform Comp_role;        //身份牌


    void Awake()
    {
        Lbl_roomNum = transform.Find("Lbl_roomNum");
        Lbl_PlayerNum = transform.Find("Lbl_PlayerNum");
        Lbl_HouseName = transform.Find("Lbl_HouseName");
        Lbl_Waiting = transform.Find("Lbl_Waiting");
        Lbl_Playing = transform.Find("Lbl_Playing");
        Comp_role = transform.Find("Comp_role");
    }

	void Start ()
	{
		transform.GetOrAdd<uEventListener>().PointerClicked +=  OnButtonClick;
	}

	void Update () 
	{
	}

	/// <summary>
	/// 设置操作设置.
	/// </summary>
	/// <param name="info">信息内容.</param>
	public void SetData(protocol.v2.BaseRoomInfo info, MainUI _mainUI)
    {
		baseRoomInfo = info;
		mainUI = _mainUI;
        //==============房间号=====================
        Lbl_roomNum.SetText(baseRoomInfo.roomId.ToString());
        //==================玩家人数==================
        Lbl_PlayerNum.SetText(string.Format("({0}/{1})", baseRoomInfo.sit, baseRoomInfo.roomType));
        //==================房间名=========================
        Lbl_HouseName.SetText(baseRoomInfo.name);

        //=============等待中。游戏中==========
        if (baseRoomInfo.process == 0)
        {
            Lbl_Waiting.SetActive(true);
            Lbl_Playing.SetActive(false);
        }
        else
        {
            Lbl_Waiting.SetActive(false);
            Lbl_Playing.SetActive(true);
        }
        //=====================身份信息===========================
        for (int i = 0; i < baseRoomInfo.jobs.Count; i++)
        {

            Comp_role.Find(string.Format("Img_role_{0}", baseRoomInfo.jobs[i].key)).SetActive(true);

            // The werewolf icon's count label reads "3" when roomType is 9 and "4" for any other
            // roomType.
            if (baseRoomInfo.jobs[i].key == (int)Job.WEREWOLF)
            {
                if (baseRoomInfo.roomType == 9)
                {
                    Comp_role.Find(string.Format("Img_role_{0}", baseRoomInfo.jobs[i].key)).Find("Lbl_werewolfNum").SetText("3");

                }
                else
                {
                    Comp_role.Find(string.Format("Img_role_{0}", baseRoomInfo.jobs[i].key)).Find("Lbl_werewolfNum").SetText("4");
                }
            }
        }
    }


    /// <summary>
    /// 数据对象点击.
    /// </summary>
    /// <param name="data">数据对象.</param>
    void OnButtonClick(PointerEventData data)
    {

        // The loading indicator is shown with empty text before the enter-room request goes out.
        LoadingIndicator.Show(string.Empty);
        GameBackend.RequestEnterRoom(baseRoomInfo.roomId);

    }
}
