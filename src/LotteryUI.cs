/*
 * Drives a lottery wheel screen. Awake caches twelve wheel slots, the ten-slot result popup and
 * the prop table, then subscribes HandleAnswer to the shared lottery message relay. Server replies
 * arrive there: a layout reply fills the wheel and the free-draw counter, while a successful draw
 * reply starts the Play coroutine. Play flashes slots and then raises act, wired to PlayEndHandle,
 * to show the prize popup. The isTen flag, set by whichever draw button was pressed, decides the
 * popup's background, its repeat label and the size of a repeat draw. A QR panel shows the local
 * UID as an invite code and shares a screenshot to WeChat.
 */
using UnityEngine;
using System.Collections;
using uTools;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using protocol.v2;

public class LotteryUI : UIBase
{
    private AtlasCollection _atlas;
    private Transform _trans;
    private int _shareRewardTimes;
    private int _inviteRewardTimes;

    /// <summary>
    /// Wheel slots in child order of "bg"; InitAllRewardItem fills them by index from the server's
    /// config list, and Play walks them in the same order.
    /// </summary>
    List<IdvenItem> _allItems;                                //  所有物品列表

    /// <summary>
    /// Keyed by Prop_data.id rather than by the config dictionary's own key, so a reward's itemId
    /// looks up its prop directly.
    /// </summary>
    Dictionary<int, Prop_data> _allProps;                        //   所有道具

    private Button _oneBtn;
    private Button _tenBtn;
    private Button _roleBtn;
    private Button _erweima;
    private Button _closeBtn;                                    //   关闭
    private Text _freeCount;
    private Text _time;
    private Text textBtnOne;                                   // 抽奖玩法 字
    private Image imageDiamond_5zuan;                         // 抽奖玩法 钻石

    private Transform _tanChuang;
    private Button _again;
    private Button _exitTanchuang;

    private Image tenReward;
    /// <summary>
    /// Ten popup slots keyed 0 to 9 from the children of tenReward; a single draw uses only key 0.
    /// </summary>
    private Dictionary<int, IdvenItem> rewardsImages;

    private uTools.uTweenScale tweenScale;
    private GridLayoutGroup lay;
    private Image bg;
    private Image erweimaImage;
    private Button _shareBtn;
    private uTools.uTweenScale erweimaTween;
    private Text yaoqingma;
    private Text shareBtn_name;
    /// <summary>
    /// True once a share has finished; it switches the share button from capturing a screenshot to
    /// closing the QR panel, and onErWeiMa resets it.
    /// </summary>
    bool isComplete = false;

    private Image imageRole;
    private Button closeRoleBtn;

    private Image image_shiwu;
    private Text shiwuDes;
    private Button btn_GetShiwu;
    public delegate void EventOpenBack( );
    public static event EventOpenBack openBag;
    public static EventOpenBack buyZuanShi;
    private Text tishi;
    private int mTest = 1024;

    void Awake()
    {
        _trans = this.transform;
        _trans.localScale = Vector3.one;
        _allItems = new List<IdvenItem>();
        _atlas = transform.GetOrAdd<AtlasCollection>();

        // Order matters: _allItems must exist before AddItemInfo fills it, and _allProps must be
        // built before any reply reaches InitAllRewardItem or ShowRewardEnd.
        AddItemInfo();                                            //   添加物品信息
        InitAllProps();
        InitAllControl();
        act += PlayEndHandle;
        // Paired with the removal in OnRemoveListener, after which replies no longer reach this
        // screen.
        Lottery_Logic_Message.Instance.answer += HandleAnswer;
    }



    // 初始化 控件
    public void InitAllControl()
    {
        _oneBtn = _trans.Find("startOne").GetOrAdd<Button>();
        _tenBtn = _trans.Find("startTen").GetOrAdd<Button>();
        _roleBtn = _trans.Find("roleBtn").GetOrAdd<Button>();
        _erweima = _trans.Find("erweima").GetOrAdd<Button>();
        _closeBtn = _trans.Find("closeBtn").GetOrAdd<Button>();
        _freeCount = _trans.Find("freeCount/count").GetOrAdd<Text>();
        _time = _trans.Find("time").GetComponent<Text>();
        textBtnOne = _trans.Find("startOne/freeText").GetOrAdd<Text>();
        textBtnOne.gameObject.SetActive(false);                                      //  初始  文字是隐藏的
        imageDiamond_5zuan = _trans.Find("startOne/diamon").GetOrAdd<Image>();
        imageDiamond_5zuan.gameObject.SetActive(false);

        _tanChuang = _trans.Find("tanChuang");
        tweenScale = GetComponent<uTweenScale>();

        _again = _tanChuang.Find("again").GetOrAdd<Button>();
        _exitTanchuang = _tanChuang.Find("sure").GetOrAdd<Button>();

        tenReward = _tanChuang.Find("tenReward").GetOrAdd<Image>();

        bg = _tanChuang.Find("bg").GetOrAdd<Image>();
        rewardsImages = new Dictionary<int, IdvenItem>();
        // Expects tenReward to have at least ten children; each popup slot starts hidden and is
        // shown only by ShowRewardEnd.
        for (int i = 0; i < 10; i++)
        {
            IdvenItem item = tenReward.transform.GetChild(i).GetComponent<IdvenItem>();
            if (item == null)
            {
                item = tenReward.transform.GetChild(i).gameObject.AddComponent<IdvenItem>();
            }
            rewardsImages.Add(i, item);
            item.Init();
            item.gameObject.SetActive(false);
        }
       
        // Must run after the loop above, because it walks rewardsImages to hide the price and
        // highlight parts and disable each slot's background image.
        InitRewardPopup();                                                                   //初始化奖励弹窗里的东西
        lay = _tanChuang.Find("tenReward").GetComponent<GridLayoutGroup>();
        tishi = this.transform.Find("tanChuang").transform.Find("tishi").GetOrAdd<Text>();
        _tanChuang.gameObject.SetActive(false);


        erweimaImage = _trans.Find("Image_ErWeiMa").GetOrAdd<Image>();
        erweimaTween = _trans.Find("Image_ErWeiMa").GetComponent<uTweenScale>();
        _shareBtn = _trans.Find("Image_ErWeiMa/shareBtn").GetOrAdd<Button>();
        shareBtn_name = _shareBtn.transform.Find("Text").GetOrAdd<Text>();
        yaoqingma = _trans.Find("Image_ErWeiMa/yaoqingma").GetOrAdd<Text>();
        erweimaImage.gameObject.SetActive(false);
        


        imageRole= _trans.Find("roleData").GetOrAdd<Image>();
        closeRoleBtn = _trans.Find("roleData/closeRoleBtn").GetOrAdd<Button>();

        image_shiwu = _trans.Find("ShiWuReward").GetOrAdd<Image>();                                   // 实物提醒
        shiwuDes = _trans.Find("ShiWuReward/Text").GetOrAdd<Text>();
        btn_GetShiwu = _trans.Find("ShiWuReward/GetShiWuBtn").GetOrAdd<Button>();
        image_shiwu.gameObject.SetActive(false);


        imageRole.gameObject.SetActive(false);
    }

    // 初始化 奖励弹窗里面 的 东西
    public void InitRewardPopup()
    {
        foreach(IdvenItem idvenItem in rewardsImages.Values)
        {
            idvenItem._imageLine.gameObject.SetActive(false);
            idvenItem._priceBg.gameObject.SetActive(false);
            idvenItem._rewardCorn.SetNativeSize();
            idvenItem.transform.GetOrAdd<Image>().enabled=false;
        }
    }
   
    // 初始化 
	public void InitAllProps()
    {
        _allProps = new Dictionary<int, Prop_data>();
        foreach (KeyValuePair<int, Prop_data> kv in ConfigManager.PropConfig)
        {
            // Dictionary.Add throws if two config entries share an id, so ids in PropConfig must
            // be unique.
            _allProps.Add(kv.Value.id, kv.Value);
        }
    }

    //  初始化 UI
    protected override void InitUI()
    {
        base.InitUI();
    }

    //    添加所有物品信息
    public void AddItemInfo()
    {
        Transform _bg = _trans.Find("bg");
        // Takes the first twelve children of bg as wheel slots; Play reaches at most index 10, and
        // InitAllRewardItem uses as many slots as the config list has entries.
        for (int i = 0; i < 12; i++)
        {
            Transform tran = _bg.GetChild(i);
            IdvenItem item = tran.GetComponent<IdvenItem>();
            if (item == null)
            {
                item = tran.gameObject.AddComponent<IdvenItem>();
            }
            item.Init();
            item._rewardCorn.SetNativeSize();
            _allItems.Add(item);
            item._imageLine.gameObject.SetActive(false);
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
    }
    // 初始化 
    public void InitAllRewardItem(LotteryUIAnswer answer)
    {
        List<LotteryConfigItem> items = answer.configItems;
        int dailyFreeTimes = answer.dailyFreeTimes;
        int shareRewardTimes = answer.shareRewardTimes;
        int inviteRewardTimes = answer.inviteRewardTimes;
        int tempIndex = 0;
        // Config entries map to wheel slots by position, so the first entry fills slot 0; every
        // itemId must be present in _allProps or the indexer throws KeyNotFoundException.
        foreach (LotteryConfigItem _item in items)
        {

            Prop_data propData = _allProps[_item.itemId];
            if (propData.id == 502)                                                    //  如果是月卡  显示价格背景 
            {
                _allItems[tempIndex].gameObject.SetActive(true);
                _allItems[tempIndex]._priceNum.text = propData.price.ToString() + "元";
            }
            else
            {
                _allItems[tempIndex]._priceBg.gameObject.SetActive(false);
            }

            if (propData.type == "双倍经验卡" || propData.type == "经验保护卡")                                          //  只有经验卡的时候 名字后会有时间显示
            {
                // Keeps only the first six characters of the name for the two experience card
                // types.
                _allItems[tempIndex]._rewardName.text = propData.name.Substring(0, 6);
            }
            else
            {
                _allItems[tempIndex]._rewardName.text = propData.name;
            }
               _atlas.ChangeSprite(_allItems[tempIndex]._rewardCorn, propData.iconName);                                    //  奖励的 图片

            if(propData.type== "抢身份卡")
            {
                _allItems[tempIndex]._rewardCorn.transform.localScale= new Vector3(0.5f,0.5f, 1f);
            }

            // Prop 110 gets a fixed 80 by 80 icon; every other icon is reset to its sprite's
            // native size each time the wheel is filled.
            if (propData.id == 110)
            {
                _allItems[tempIndex]._rewardCorn.rectTransform.sizeDelta = new Vector2(80,80);
            }
            else
            {
                 _allItems[tempIndex]._rewardCorn.SetNativeSize();
            }
           
            
            tempIndex++;
        }

        // The daily, share and invite allowances add up. For example, 1 daily, 1 share and 0
        // invite gives 2, so the single-draw button reads 免费 and the counter shows 2. A total of 0
        // hides that text and shows the diamond price icon instead.
        int freeTimes = dailyFreeTimes + shareRewardTimes + inviteRewardTimes;
        if (freeTimes > 0)                 //  大于零
        {
            textBtnOne.gameObject.SetActive(true);
            textBtnOne.text = "免费";
            imageDiamond_5zuan.gameObject.SetActive(false);
        }
        else
        {
            textBtnOne.gameObject.SetActive(false);
            imageDiamond_5zuan.gameObject.SetActive(true);
        }
        _freeCount.text = freeTimes.ToString();
    }

    IEnumerator Play( LotteryDrawAnswer ans)
    {
        // Disabling the Button components blocks new draw requests until PlayEndHandle turns them
        // back on.
        _oneBtn.enabled = false;           // 抽奖时 按钮不可用
        _tenBtn.enabled = false;
        // Integer Range excludes the upper bound, so countRan is 6 to 10 and the loop lights 7 to
        // 11 slots, staying within the twelve wheel slots.
        int countRan = UnityEngine.Random.Range(6,11);
        for (int i = 0; i <= countRan; i++)
        {
            _allItems[i]._imageLine.gameObject.SetActive(true);
            // Waits a tiny interval, which in practice resumes on a later frame, so each slot's
            // highlight shows for about one frame.
            yield return   new WaitForSeconds(0.00001f);
            _allItems[i]._imageLine.gameObject.SetActive(false);

            if (i == countRan)
            {
                // The popup opens through act only on the last lit slot, receiving the answer
                // captured when the coroutine started.
                if (act != null)
                {
                    act(ans);                             //     改变  转弯的  状态
                }
                yield return null;                        // 结束协程本次调用
            }
        }
    }

    // 改变 玩法按钮 可用按钮的 状态
    void PlayEndHandle(LotteryDrawAnswer answer)
    {
        _oneBtn.enabled =true;
        _tenBtn.enabled = true;
        StopCoroutine("Play");
        _tanChuang.gameObject.SetActive(true);
        // answer.times picks the single-slot or ten-slot layout of the popup.
        ShowRewardEnd(answer.rewards,answer.times);
    }

    /// <summary>
    /// Raised by Play at the end of the animation; Awake adds PlayEndHandle to it.
    /// </summary>
    Action<LotteryDrawAnswer> act;
    /// <summary>
    /// Set by the draw buttons before each request and read later by onAgain and ShowRewardEnd, so
    /// it reflects the most recent button press, not the reply.
    /// </summary>
    bool isTen = false;
    protected override void OnAddListener()
    {
        _oneBtn.onClick.AddListener(onStartone);
        _tenBtn.onClick.AddListener(onTen);
        _roleBtn.onClick.AddListener(onRole);
        _erweima.onClick.AddListener(onErWeiMa);
        _closeBtn.onClick.AddListener(onClose);
        _again.onClick.AddListener(onAgain);
        _exitTanchuang.onClick.AddListener(onExit);
        _shareBtn.onClick.AddListener(onShare);
        closeRoleBtn.onClick.AddListener(onCloseRule);
        btn_GetShiwu.onClick.AddListener(onOpenBag);
        base.OnAddListener();

        // Static event, paired with the removal in OnRemoveListener.
        ShareManager.shareEnd += onShareEnd;
    }
    private void onShareEnd(bool success)
    {
        // Marks the share finished even when it failed, so the next press of the share button
        // closes the QR panel; only a successful share notifies the backend.
        isComplete = true;
        shareBtn_name.text = "返回";
        Debug.Log("分享成功");
        if (success)
        {
            GameBackend.RequestShare();
        }
    }

    void onOpenBag()
    {
        image_shiwu.gameObject.SetActive(false);
        BuyDiamondUI.ShowUI();
        // Handlers of the static openBag event run after the diamond purchase UI has been shown.
        if(openBag!=null)                            //  打开背包
        {
            openBag();
        }
    }
    protected override void OnRemoveListener()
    {
        _oneBtn.onClick.RemoveListener(onStartone);
        _tenBtn.onClick.RemoveListener(onTen);
        _roleBtn.onClick.RemoveListener(onRole);
        _erweima.onClick.RemoveListener(onErWeiMa);
       
        _closeBtn.onClick.RemoveListener(onClose);
        _again.onClick.RemoveListener(onAgain);
        _exitTanchuang.onClick.RemoveListener(onExit);
        _shareBtn.onClick.RemoveListener(onShare);
        closeRoleBtn.onClick.RemoveListener(onCloseRule);
        Lottery_Logic_Message.Instance.answer -= HandleAnswer;
        ShareManager.shareEnd -= onShareEnd;

    }

    //关闭 规则按钮
    public void onCloseRule()
    {
        imageRole.gameObject.SetActive(false);
    }

    //  二维码 分享 按钮
    void onShare()
    {
        // The first press captures the screen and hands the image path and bytes to a WeChat
        // share; once onShareEnd has set isComplete, the same button only hides the QR panel.
        if (!isComplete)
        {
            ScreenCapturing.StartGetCapture((string pathName, byte[] data) => {             //  入参方法    路径  图片数据
               ShareManager.ShareImageSelfChoes(SharePlatformType.Wechat, L10N.Localize("王者狼人杀"), L10N.Localize("来一起玩王者狼人杀"), pathName, data);
                return;
            });
        }
        if (isComplete)
        {
            erweimaImage.gameObject.SetActive(false);
        }
    }

    //   点击结束按钮
    void onExit()
    {
        _tanChuang.gameObject.SetActive(false);
    }

    //  转盘 在来一次
    void onAgain()
    {
        _tanChuang.gameObject.SetActive(false);
        // Repeats the size of the last draw: 10 after the ten-draw button, otherwise 1.
        if (isTen)
        {
            GameBackend.RewardRequest(10);
        }
        if(!isTen)
        {
            GameBackend.RewardRequest(1);
        }
       
    }

    public void onClose()
    {
        // Destroys the whole screen rather than hiding it.
        GameObject.Destroy(this.gameObject);
    }

    void onErWeiMa()
    {
        erweimaImage.gameObject.SetActive(true);
        // The invite code shown is the local player's UID; opening the panel also resets the share
        // button to its first state.
        yaoqingma.text = DataPool.Instance.LocalUID.ToString();
        isComplete = false;
        shareBtn_name.text = "分享";
    }
    void onRole()
    {
        imageRole.gameObject.SetActive(true);
    }
    void onTen()              //10次
    {
        isTen = true;
        GameBackend.RewardRequest(10);
    }

    void onStartone()              //  1次
    {
        isTen = false;
        GameBackend.RewardRequest(1);
    }
    /// <summary>
    /// 抽奖界面 推来响应
    /// </summary>
    /// <param name="answer"></param>
    public void HandleAnswer(ProtoBuf.IExtensible answer)                 //  把消息传进来
    {
        // Dispatches on the concrete message type; any other type is ignored.
        if (answer is LotteryUIAnswer)
        {
            LotteryUIAnswer ans = answer as LotteryUIAnswer;
            _shareRewardTimes = ans.shareRewardTimes;
            _inviteRewardTimes = ans.inviteRewardTimes;
            InitAllRewardItem(ans);


        }else if(answer is LotteryDrawAnswer)
        {
            LotteryDrawAnswer ans = answer as LotteryDrawAnswer;

            if (ans.errorCode == LotteryDrawAnswerErrorCode._SUCCESS)              //  表示 抽奖成功  才会初始化 
            {
                // The animation and the board refresh start together; the popup appears only when
                // Play finishes and raises act.
                StartCoroutine(Play(ans));                                             //   播放抽奖动画
                InitAllRewardItem(ans.uiAnswer);                                       //  初始化所有物体枯
            }
            if (ans.errorCode==LotteryDrawAnswerErrorCode.LOTTERY_DRAW_EC_NO_RES)              //  钻石不足
            {
                // When the dialog's callback receives true, the diamond purchase UI opens and
                // buyZuanShi handlers are notified.
                MessageBox.AutoMsgBox("钻石不足 请充值", false, false, (bool x) =>
                {
                    if (x)
                    {
                        BuyDiamondUI.ShowUI();
                        if (buyZuanShi != null)
                        {
                            buyZuanShi();
                        }
                    }
                }, 100);
            }

        }
        else if (answer is ShareInviteCodeAnswer)                                          //邀请好友 结果
        {
            
            ShareInviteCodeAnswer ans = answer as ShareInviteCodeAnswer;
            // A state of 0 sends a new lottery layout request.
            if(ans.state==0)
            {
                GameBackend.LotteryUI_Request(true);
            }
        }
    }

    /// <summary>
    /// When started as a coroutine, hides the QR panel after the given number of seconds.
    /// </summary>
    IEnumerator TwoClose(float time)
    {
        yield return new WaitForSeconds(time);
        erweimaImage.gameObject.SetActive(false);
    }
    // 显示 抽奖结果
    private void ShowRewardEnd(List<LotteryConfigItem> items,int times)
    {
        // Only times of 1 or 10 change the popup; any other value leaves it as it was.
        if (times == 1)
        {
            // The background and repeat label change only when the draw size matches isTen.
            if(!isTen)
            {
                bg.enabled = true;
            _again.transform.FindChild("Text").GetOrAdd<Text>().text = "再抽1次5钻";
            }
            for (int i = 0; i < 10; i++)
            {
                if (i == 0)
                {
                    rewardsImages[i].gameObject.SetActive(true);
                    rewardsImages[i]._rewardName.text = _allProps[items[i].itemId].name;
                    _atlas.ChangeSprite(rewardsImages[i]._rewardCorn, _allProps[items[0].itemId].iconName);

                    // A physical prize also opens the ShiWuReward notice with the prize name.
                    if (_allProps[items[0].itemId].type == "实物")                                                                                                    //   实物 提示
                    {
                        image_shiwu.gameObject.SetActive(true);
                        shiwuDes.text = "恭喜您在幸运大转盘中抽到了" + _allProps[items[0].itemId].name;
                    }

                    rewardsImages[0]._rewardCorn.preserveAspect = true;                                                                                                //   设置图片信息 
                    rewardsImages[0]._rewardCorn.rectTransform.sizeDelta = new Vector2(73f, 95F); 
                }
                else
                {
                    rewardsImages[i].gameObject.SetActive(false);
                }
            }
        }
        else if (times == 10)
        {
            if (isTen)
            {
                bg.enabled = false;
            _again.transform.FindChild("Text").GetOrAdd<Text>().text = "再抽10次50钻";
            }
            for (int i = 0; i < 10; i++)
            {
                rewardsImages[i].gameObject.SetActive(true);
                _atlas.ChangeSprite(rewardsImages[i]._rewardCorn, _allProps[items[i].itemId].iconName);
                rewardsImages[i]._rewardName.text = _allProps[items[i].itemId].name;
                // Diamond icons keep their native size; other icons fit a 73 by 95 box with aspect
                // preserved.
                if(_allProps[items[i].itemId].type=="钻石")
                {
                    rewardsImages[i]._rewardCorn.SetNativeSize();
                }
                else
                {
                    rewardsImages[i]._rewardCorn.preserveAspect = true;
                    rewardsImages[i]._rewardCorn.rectTransform.sizeDelta = new Vector2(73f, 95f);
                }



                // Each physical prize overwrites the notice text, so when there are several, the
                // last one's name is shown.
                if (_allProps[items[i].itemId].type == "实物")                                                                                                    //   实物 提示
                {
                    image_shiwu.gameObject.SetActive(true);
                    shiwuDes.text = "恭喜您在幸运大转盘中抽到了" + _allProps[items[i].itemId].name;
                }
            }
        }
    }
}
