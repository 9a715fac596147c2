/*
 * Shows a day-by-day check-in grid and lets the player claim today's reward. ShowUI stores the
 * server's CurrCheckInInfoAnswer and opens the panel. Awake builds one day item per config entry
 * into the static mTianShu list, collects the three state templates into mZhuangTai and calls
 * UpdateUI. UpdateUI puts a state marker under each slot's zhuangtai child. Clicking today's
 * button sends the check-in request, and the static QianDao_chenggong then marks today as signed
 * on the open panel. Closing destroys the panel and, unless DataPool.isIosCheck is set, calls
 * GameBackend.LotteryUI_Request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CALVADOR;
using protocol.v2;
using System.Collections.Generic;

public class QianDaoUI : UIBase {
    /// <summary>
    /// 签到按钮
    /// </summary>
    private Transform Btn_qiandao;
    /// <summary>
    /// 已签到
    /// </summary>
    private Transform Ima_yiqiandao;
    /// <summary>
    /// 天数
    /// </summary>
    private Transform Ima_tianshu;

    /// <summary>
    /// 签到接口
    /// </summary>
    private static CurrCheckInInfoAnswer mCheckAnswer;
    /// <summary>
    /// 是否签到
    /// </summary>
    public static bool mQianDao_boll;

    private Transform mItem;               
    private AtlasCollection mAtlas;

    /// <summary>
    ///  待签到组件
    /// </summary>
    private static List<Transform> mZhuangTai = new List<Transform>();
    /// <summary>
    /// 天数图片
    /// </summary>
    private Transform Ima_weiqiandao;


    /// <summary>
    /// One day item per config entry, in creation order. InitUI and QianDao_chenggong reach slots
    /// here by day index.
    /// </summary>
    private static List<GameObject> mTianShu = new List<GameObject>();

    private Transform Ima_Guanbi;

    private void Awake() {
        // Both lists are static and outlive the previous panel, so they are emptied first. Stale
        // entries would shift every day index.
        mZhuangTai.Clear();
        mTianShu.Clear();

        mItem = transform.Find("Item");
        Ima_tianshu = transform.Find("Ima_tianshu");
        Ima_Guanbi = transform.Find("Ima_Guanbi");
        mAtlas = transform.GetOrAdd<AtlasCollection>();

        Btn_qiandao = transform.Find("Btn_qiandao");
        Ima_yiqiandao = transform.Find("Ima_yiqiandao");
        Ima_weiqiandao = transform.Find("Ima_weiqiandao");
        // This order defines the state codes InitUI uses: 0 is the signed image, 1 the check-in
        // button, 2 the not-yet-signed image.
        mZhuangTai.Add(Ima_yiqiandao);
        mZhuangTai.Add(Btn_qiandao);
        mZhuangTai.Add(Ima_weiqiandao);
        // Day items must exist before UpdateUI, because InitUI indexes mTianShu by day.
        OnQianDaoAnswer();

        UpdateUI();
    }

    private void UpdateUI() {
        // Today's slot gets the button while the reward is unclaimed, and the signed image once it
        // has been claimed.
        if (!mCheckAnswer.gotReward) {
            InitUI(mCheckAnswer.day, 1);
        }
        else {
            InitUI(mCheckAnswer.day, 0);
        }
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="_tianshu">天数</param>
    /// <param name="_zhuangtai">状态</param>
    private static void InitUI(int _tianshu,int _zhuangtai) {

        // Each slot before today gets a copy of the signed image, and today's slot gets a copy of
        // state _zhuangtai. For example, day 3 with state 1 signs slots 0 and 1 and puts the
        // button in slot 2.
        for (int i = 0; i <= _tianshu - 1; i++)
        {
            if (i == _tianshu - 1)
            {
                Transform state = Instantiate(mZhuangTai[_zhuangtai]);
                state.parent = mTianShu[i].transform.Find("zhuangtai");
                // Only the check-in button sends the check-in; a signed day does nothing.
                if (_zhuangtai == 1)
                {
                    state.GetOrAdd<Button>().onClick.AddListener(OnQianDao_Btn);
                }
                state.localPosition = Vector3.zero;
                state.localScale = Vector3.one;
            }

            else
            {
                Transform state = Instantiate(mZhuangTai[0]);
                state.parent = mTianShu[i].transform.Find("zhuangtai");
                state.localPosition = Vector3.zero;
                state.localScale = Vector3.one;
            }
        }

        // Fills slots _tianshu through 6 with the not-yet-signed image. The counter only rises, so
        // the i > 6 break is what ends the loop. With day 3 that covers slots 3 to 6, which needs
        // at least seven day items; day 0 fills slots 0 to 6.
        for (int i = _tianshu; i > _tianshu - 1; i++)
        {
            if (i > 6)
            {
                break;
            }
            Transform state = Instantiate(mZhuangTai[2]);
            state.SetParent(mTianShu[i].transform.Find("zhuangtai"));
            state.localPosition = Vector3.zero;
            state.localScale = Vector3.one;

        }
    }

    protected override void OnAddListener() {
        Ima_Guanbi.GetOrAdd<uEventListener>().PointerClicked += OnQiandao_guanbi;
    }

    protected override void OnRemoveListener() {
        Ima_Guanbi.GetOrAdd<uEventListener>().PointerClicked -= OnQiandao_guanbi;
        // Takes the first marker in today's slot, which holds the click handler InitUI added while
        // the reward was unclaimed.
        mTianShu[mCheckAnswer.day - 1].transform.Find("zhuangtai").GetChild(0).GetOrAdd<Button>().onClick.RemoveListener(OnQianDao_Btn);
    }

    private void OnQianDaoAnswer() {
        foreach (var item in ConfigManager.QianDaoConfig) {
            CreateQianDao(item.Value);
        }
    }

    /// <summary>
    /// 创建签到组件
    /// </summary>
    /// <param name="_data"></param>
    private void CreateQianDao(QianDao_data _data) {

        // Each day item shows its reward count and its config id as the day number.
        GameObject dayItem = StaticFuntion.CreatePrefabSetZero(mItem.gameObject, Ima_tianshu);                      //创建天数组件
        NumberSpriteShortcut.SetNumber(dayItem.transform.Find("Ima_daoju/Cont/Num"), _data.ItemCount);
        NumberSpriteShortcut.SetNumber(dayItem.transform.Find("Ima_tianshu/Num"), _data.id);

        mTianShu.Add(dayItem);
    }
    /// <summary>
    /// 签到按钮
    /// </summary>
    private static void OnQianDao_Btn() {
        Debug.Log("签到");
        GameBackend.RequestQianDao();
    }

    private void OnQiandao_guanbi(PointerEventData obj) {
        // The lottery request below is sent only when DataPool.isIosCheck is false.
        Destroy(gameObject);
        if (!DataPool.Instance.isIosCheck) {
            GameBackend.LotteryUI_Request(false);
        }
    }

    /// <summary>
    /// 签到界面
    /// </summary>
    /// <param name="answer"></param>
    public static void ShowUI(CurrCheckInInfoAnswer answer) {
        // Stored before the panel is created, because Awake reads it through UpdateUI.
        mCheckAnswer = answer;
        CALVADOR.GUIManager.Instance.ShowChildUI<QianDaoUI>("QianDaoUI", null);
    }

    /// <summary>
    /// 签到成功刷新UI
    /// </summary>
    public static void QianDao_chenggong() {
        // Hides the first marker in today's slot, then reruns InitUI with state 0 so today's slot
        // gets a signed copy.
        mTianShu[mCheckAnswer.day - 1].transform.Find("zhuangtai").GetChild(0).SetActive(false);
        InitUI(mCheckAnswer.day, 0);
    }
}
