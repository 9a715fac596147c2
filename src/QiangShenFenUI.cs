/*
 * Shows up to four job cards a player can click to request that job, and marks which ones were
 * won. QiangShenFenUI.ShowUI stores the InitRobJobNotify. InitUI then reuses or creates one child
 * per job card under Comp_QiangShenFen, records it in the static mIdCard list and hands index,
 * name, cost and slot to a QiangShenFenItem. Each item picks card sprites by job name, shows a
 * matching rob-job card from the bag in place of the diamond cost, and on click sends a SelectJob
 * request with its slot. JobNotify routes a result to the item at the notified slot, while a
 * coroutine counts mCountDownTime down once a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALVADOR;
using protocol.v2;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// 单个抢身份组件
/// </summary>
public class QiangShenFenItem : MonoBehaviour {
    Transform Ima_Card;
    Transform Ima_CardDark;
    Transform Ima_CardBright;
    Transform Lbl_zuanshiNum;
    Transform Text_Name;

    AtlasCollection atlas;
    /// <summary>
    /// Sprite keys that OnIDCard picks from the job name for the normal, dark and bright card
    /// images.
    /// </summary>
    string mIdCard;
    string mIdCardDark;
    string mIdCardBright;


    /// <summary>
    /// Slot among the first four cards, set by OnIDCard and sent on click.
    /// </summary>
    private int mPosition; 

    Transform Ima_StatusWin;
    Transform Ima_StatusLose;

    /// <summary>
    /// 身份名称
    /// </summary>
   
    public string JobName;

    /// <summary>
    /// Atlas on the parent transform; RobJobProp takes the prop icon from it.
    /// </summary>
    AtlasCollection PropRobJob;
    Transform Ima_zuanshi;
    /// <summary>
    /// Set only when RobJobProp finds a matching card. OnRobJob refreshes the prop display only
    /// while this is non-zero.
    /// </summary>
    int RobJobCardNum;

    private void Awake() {
        Ima_Card = transform.Find("Ima_Card");
        Ima_CardDark = transform.Find("Ima_CardDark");
        Ima_CardBright = transform.Find("Ima_CardBright");
        Ima_zuanshi = transform.Find("Ima_zuanshi");
        Lbl_zuanshiNum = transform.Find("Ima_zuanshi/Lbl_zuanshiNum");
        Text_Name = transform.Find("Text_Name");
        atlas = transform.GetOrAdd<AtlasCollection>();

        Ima_StatusWin = transform.Find("Ima_StatusWin");
        Ima_StatusLose = transform.Find("Ima_StatusLose");

        Ima_RobJobProp = transform.Find("Ima_RobJobProp");
        Text_PropCount = Ima_RobJobProp.Find("Text_PropCount");
        // The whole item is the click target for requesting this job.
        transform.GetOrAdd<uEventListener>().PointerClicked += OnClick;

        PropRobJob = transform.parent.GetOrAdd<AtlasCollection>();
    }

    /// <summary>
    /// Shows the card, writes its cost and name, maps the name to three sprite keys and refreshes
    /// the prop display. A name outside the six cases keeps the previous sprite keys.
    /// </summary>
    public void OnIDCard(int _IdNum, string _IdName, int _cost, int _position) {

        mPosition = _position;
        JobName = _IdName;

        gameObject.SetActive(true);
        Lbl_zuanshiNum.SetText(_cost.ToString());
        Text_Name.SetText(_IdName);

        switch (_IdName) {
            case ("女巫"):
                mIdCard = "nvwu";
                mIdCardDark = "darknvwu";
                mIdCardBright = "brightnvwu";
                break;

            case ("猎人"):
                mIdCard = "lieren";
                mIdCardDark = "darklieren";
                mIdCardBright = "brightlieren";
                break;

            case ("预言家"):
                mIdCard = "yuyanjia";
                mIdCardDark = "darkyuyanjia";
                mIdCardBright = "brightyuyanjia";
                break;

            case ("白痴"):
                mIdCard = "baichi";
                mIdCardDark = "darkbaichi";
                mIdCardBright = "brightbaichi";
                break;

            case ("狼人"):
                mIdCard = "lang";
                mIdCardDark = "darklang";
                mIdCardBright = "brightlang";
                break;

            case ("平民"):
                mIdCard = "nongmin";
                mIdCardDark = "darknongmin";
                mIdCardBright = "brightnongmin";
                break;
        }

        atlas.ChangeSprite(Ima_Card.GetOrAdd<Image>(), mIdCard);
        atlas.ChangeSprite(Ima_CardDark.GetOrAdd<Image>(), mIdCardDark);
        atlas.ChangeSprite(Ima_CardBright.GetOrAdd<Image>(), mIdCardBright);
        JobProp();
    }

    #region 抢身份卡道具
    Transform Ima_RobJobProp;
    Transform Text_PropCount;

    /// <summary>
    /// 刷新抢身份卡道具
    /// </summary>
    public void RobJobProp() {
        // A prop matches when its config item's name equals the job name plus the suffix in propName.
        // The first match in the bag wins.
        string propName = this.JobName + "抢身份卡";

        Prop_data data = null;
        protocol.v2.PackageItemChangeData CardData = null;
        foreach (var item in BagDataManager.Instance.mBagData) {
            var d = BagDataManager.Instance.findConfigItemById(item.configItemId);
            if(d.name.Equals(propName))
            {
                CardData = item;
                data = d;
                break;
            }
        }

        // With a matching card, the prop icon and count replace the diamond cost. Without one,
        // only the count text changes to zero, and the icon and diamond keep their current state.
        if (data != null)
        {
            PropRobJob.ChangeSprite(Ima_RobJobProp.GetOrAdd<Image>(), data.iconName);
            RobJobCardNum = CardData.finalNum;
            Text_PropCount.SetText(string.Format("X  " + RobJobCardNum.ToString()));
            Ima_RobJobProp.SetActive(true);
            Ima_zuanshi.SetActive(false);
        }
        else
        {
            Text_PropCount.SetText(string.Format("X  0"));
        }
    }

    /// <summary>
    /// 开局刷新抢身份卡道具
    /// </summary>
    public void JobProp() {
        // Looks both transforms up again before each refresh, so the display works even if Awake's
        // lookup came first.
        Ima_RobJobProp = transform.Find("Ima_RobJobProp");
        Text_PropCount = Ima_RobJobProp.Find("Text_PropCount");
        RobJobProp();
    }
    #endregion

    /// <summary>
    /// 抢身份
    /// </summary>
    /// <param name="obj"></param>
    private void OnClick(UnityEngine.EventSystems.PointerEventData obj) {
        Debug.Log(JobName);
        Debug.Log(mPosition);
        // Sends the item's position (mPosition), not the index field from the job card.
        GameBackend.PlayerExecRequest(PlayerExecType.SelectJob, mPosition);

    }

    /// <summary>
    /// 身份是否被抢
    /// </summary>
    /// <param name="won"></param>
    public void OnRobJob(bool won) {
        Debug.Log(JobName);

        // A win shows the win marker and the bright card; a loss shows the lose marker and the
        // dark card.
        Ima_StatusLose.SetActive(!won);
        Ima_StatusWin.SetActive(won);
        Ima_CardBright.SetActive(won);
        Ima_CardDark.SetActive(!won);

        // The count is reread from the bag only when a card was found earlier.
        if (RobJobCardNum != 0) {
            RobJobProp();
        }
    }


}


/// <summary>
/// 抢身份UI
/// </summary>
public class QiangShenFenUI : UIBase {

    /// <summary>
    /// 抢身份道具
    /// </summary>
    Transform Ima_zhuanshi;
    /// <summary>
    /// 抢身份卡片
    /// </summary>
    Transform Comp_QiangShenFen;
    /// <summary>
    /// 抢身份卡钻石
    /// </summary>
    Transform Lbl_zuanshiNum;
    /// <summary>
    /// 抢身份卡
    /// </summary>
    Transform Ima_Card;
    /// <summary>
    /// 倒计时
    /// </summary>
    Transform Text_time;

    Transform mItem;

    /// <summary>
    /// 组件集合
    /// </summary>
    private static List<Transform> mIdCard = new List<Transform>();

    AtlasCollection atlas;
    /// <summary>
    /// 倒计时时间
    /// </summary>
    public static int mCountDownTime;

    /// <summary>
    /// 抢身份通知
    /// </summary>
    private static InitRobJobNotify mInitRobJobNotify;

    private void Awake() {

        // Static, so it is emptied for the new panel; JobNotify indexes it by card slot.
        mIdCard.Clear();
        // RoomUI keeps a reference to this panel.
        RoomUI.mRobJob = this;

        Ima_zhuanshi = transform.Find("Ima_zhuanshi");
        Comp_QiangShenFen = transform.Find("Comp_QiangShenFen");
        Lbl_zuanshiNum = transform.Find("Ima_zuanshi/Lbl_zuanshiNum");
        atlas = transform.GetOrAdd<AtlasCollection>();
        mItem = transform.Find("Item");

        Text_time = transform.Find("Ima_Title/Text_Time");

        // The countdown starts here and reads the static mCountDownTime, so the value must be set
        // before the panel is created.
        StartCoroutine(CountDownTime());
    }


    protected override void InitUI() {
        // At most four cards are shown, indexes 0 to 3; further job cards are skipped.
        for (int i = 0; i < mInitRobJobNotify.jobCards.Count; i++) {

            if (i > 3) {
                break;
            }

            OnCreateIdCard(i);
        }
    }

    /// <summary>
    /// 创建抢身份组件
    /// </summary>
    /// <param name="_CardNum"></param>
    private void OnCreateIdCard(int _CardNum) {

        Transform m_card = null;

        // Reuses the existing child at this index and creates one from the Item template only when
        // there are too few. For example, with two children, index 2 creates a new one.
        if (Comp_QiangShenFen.childCount <= _CardNum) {
            m_card= StaticFuntion.CreatePrefab(mItem.gameObject, Comp_QiangShenFen).transform;
        }
        else
        {
            m_card=Comp_QiangShenFen.GetChild(_CardNum);
        }
        // Added before OnCreateCard, which looks this transform up in mIdCard to find its position.
        mIdCard.Add(m_card);

        OnCreateCard(m_card,_CardNum);
    }

    /// <summary>
    /// 创建所有身份卡
    /// </summary>
    private void OnCreateCard(Transform _tran,int _CardNum) {

        int IdNum = mInitRobJobNotify.jobCards[_CardNum].index;
        // The job value is cast to Job, and its description text becomes the name OnIDCard matches
        // against the six job names.
        string IdName = EnumExtension.GetDescription((Job)(mInitRobJobNotify.jobCards[_CardNum].job));
        QiangShenFenItem m_Qian= _tran.GetOrAdd<QiangShenFenItem>();
        int _position = -1;

        // _position ends as _tran's position in mIdCard among the first four. Because InitUI adds cards
        // in order, it equals _CardNum.
        for (int i = 0; i < mIdCard.Count; i++)
        {
            if (3 < i)
            {
                break;
            }
            if (_tran==mIdCard[i])
            {
                _position = i;
            }
        }
        m_Qian.OnIDCard(IdNum, IdName, mInitRobJobNotify.jobCards[_CardNum].cost,_position);
    }

    public void OnClose() {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 抢身份卡界面
    /// </summary>
    /// <param name="_InitRobJobNotify"></param>
    public static void ShowUI(InitRobJobNotify _InitRobJobNotify) {
        // Stored before the panel is created, because InitUI reads its job cards.
        mInitRobJobNotify = _InitRobJobNotify;
        CALVADOR.GUIManager.Instance.ShowChildUI<QiangShenFenUI>("QiangShenFenUI", null);

    }

    /// <summary>
    /// 身份被抢
    /// </summary>
    /// <param name="_RobJobNotify"></param>
    public static void JobNotify(RobJobNotify _RobJobNotify) {
        // The notify's index selects the card slot, so InitUI must already have filled mIdCard up
        // to it.
        QiangShenFenItem _Item = mIdCard[_RobJobNotify.index].GetComponent<QiangShenFenItem>();

        // Both branches pass the self flag to OnRobJob as won.
        if (_RobJobNotify.self) {
            _Item.OnRobJob(_RobJobNotify.self);
        }
        else {
            _Item.OnRobJob(_RobJobNotify.self);
        }

    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator CountDownTime() {

        // A value of 0 or less at start shows nothing.
        while (mCountDownTime > 0) {

            yield return new WaitForSeconds(1f);

            // Post-decrement, so the label shows the value before the subtraction. Starting from
            // 10, the labels read 10S after one second down to 1S after ten, and then the loop
            // ends with the counter at 0.
            var _s = mCountDownTime--;

            Text_time.SetText(_s + "S");
        }
    }




}
