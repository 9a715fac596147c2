/*
 * Runs a shop window with three tabs: recharge packs paid through the platform, props bought in
 * game, and a bag of owned items. Awake caches child transforms, gives each bag slot the shared
 * BuyHint and BuyEntity dialogs, and fills the bag from BagDataManager, padding it to six slots.
 * InitUI builds the recharge entries from ConfigManager.RechargeConfig with the stored purchase
 * counts, and the prop entries from ConfigManager.PropConfig. Tab buttons and LotteryUI events
 * switch the visible view, GameBackend.PayTimeAnswer rebuilds the recharge list, and ResetData
 * refreshes the bag in place.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using protocol.v2;
using CALVADOR;

public class BuyDiamondUI : UIBase
{
    Transform Item;
    Transform Content;
    Transform CloseBtn;
    Transform Item_Prpo;
    Transform ContentPrpo;
    Transform ContentBag;
    AtlasCollection atlas;
    List<PayTimesAnswerItem> mPayTimesItemList;

    Transform Hint;
    BuyHint buyHint;
    /// <summary>
    /// Bag slot objects in display order; ResetData reuses them by index against
    /// BagDataManager.Instance.mBagData.
    /// </summary>
    readonly List<GameObject> mProp = new List<GameObject>();

    Transform Btn_daoju;
    Transform Btn_zuanshi;
    Transform Btn_beibao;
    Transform Item_Bag;

    public static BuyDiamondUI instance;
    Transform Ima_beibao;
    Transform Ima_daoju;
    Transform Ima_zuanshi;
    Transform JewelContent;
    Transform PropContent;
    Transform BagContent;

    Transform Entity;
    BuyEntity buyEntity;
    void Awake()
    {
        instance = this;
        Item = transform.Find("Item");
        Content = transform.Find("Comp_Window/Scroll View/Viewport/Content");
        JewelContent = transform.Find("Comp_Window/Scroll View");
        CloseBtn = transform.Find("CloseBtn");
        Item_Prpo = transform.Find("Item_prpo");
        ContentPrpo = transform.Find("Comp_Window/Scroll View prop/Viewport/Content");
        PropContent = transform.Find("Comp_Window/Scroll View prop");
        ContentBag = transform.Find("Comp_Window/Scroll View bag/Viewport/Content");
        BagContent = transform.Find("Comp_Window/Scroll View bag");
        atlas = transform.GetOrAdd<AtlasCollection>();
        mPayTimesItemList = new List<PayTimesAnswerItem>();

        Hint = transform.Find("Hint");
        buyHint = Hint.GetOrAdd<BuyHint>();
        Btn_daoju = transform.Find("Btn_Lists/Btn_daoju");
        Ima_daoju = Btn_daoju.Find("Ima_daoju");
        Btn_zuanshi = transform.Find("Btn_Lists/Btn_zuanshi");
        Ima_zuanshi = Btn_zuanshi.Find("Ima_zhuanshi");
        Btn_beibao = transform.Find("Btn_Lists/Btn_beibao");
        Ima_beibao = Btn_beibao.Find("Ima_beibao");
        Item_Bag = transform.Find("Item_Bag");

        Entity = transform.Find("Entity");
        buyEntity = Entity.GetOrAdd<BuyEntity>();
        InitDataUI();
        // These LotteryUI events are subscribed in Awake, not in OnAddListener, but
        // OnRemoveListener removes them with the other listeners.
        LotteryUI.openBag += OnBagBtn;
		LotteryUI.buyZuanShi += OnJewelBtn;
    }
    void InitDataUI()
    {
        int i = 0;
        foreach (PackageItemChangeData item in BagDataManager.Instance.mBagData)
        {
            Prop_data _prop = BagDataManager.Instance.findConfigItemById(item.configItemId);
            GameObject go = StaticFuntion.CreatePrefabSetZero(Item_Bag.gameObject, ContentBag);
            atlas.ChangeSprite(go.transform.Find("Background/Icon"), _prop.iconName);
            Item_bag _item = go.GetOrAdd<Item_bag>();
            // FindGameObj must run before UpdateProp, because it caches the transforms and dialogs
            // that UpdateProp and clicks use.
            _item.FindGameObj(buyHint, atlas, buyEntity);
            _item.UpdateProp(item);
            mProp.Add(go);
            i++;
        }
        OnBackItemChild();
    }

    /// <summary>
    /// Every slot is cleared and slots past the sixth are destroyed. Existing slots are then
    /// refilled by index, and new ones are made for entries beyond them. With 8 slots and 4
    /// entries, 6 slots remain and the last two stay blank. With 6 slots and 9 entries, 6 are
    /// refilled and 3 are created.
    /// </summary>
    public void ResetData()
    {
        foreach (GameObject go in mProp)
        {
            go.GetComponent<Item_bag>().Clear();
        }
        ClearUIData();
        int count = mProp.Count;
        int i = 0;
        foreach (PackageItemChangeData item in BagDataManager.Instance.mBagData)
        {
            Prop_data _prop = BagDataManager.Instance.findConfigItemById(item.configItemId);
            if (i < count)
            {
                GameObject go = mProp[i];
                go.GetComponent<Item_bag>().UpdateProp(item);
            }
            else
            {
                GameObject go = StaticFuntion.CreatePrefabSetZero(Item_Bag.gameObject, ContentBag);
                atlas.ChangeSprite(go.transform.Find("Background/Icon"), _prop.iconName);
                Item_bag _item = go.GetOrAdd<Item_bag>();
                _item.FindGameObj(buyHint, atlas, buyEntity);
                _item.UpdateProp(item);
                mProp.Add(go);
            }
            i++;
        }
    }

    void ClearUIData()
    {
        // Keeps the first six slots and destroys the rest, walking from the end so RemoveAt never
        // shifts an index still to be visited.
        if (mProp.Count > 6)
        {
            for (int i = mProp.Count - 1; i >= 6; i--)
            {
                Destroy(mProp[i]);
                mProp.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Adds blank slots until there are six: with 2 bag entries, MaxCount is 6 - 2 = 4. Padding
    /// slots never get UpdateProp, so they hold no item.
    /// </summary>
    void OnBackItemChild()
    {
        int MaxCount = 6;
        MaxCount -= mProp.Count;
        if (MaxCount > 0)
        {
            for (int i = 0; i < MaxCount; i++)
            {
                GameObject go = StaticFuntion.CreatePrefabSetZero(Item_Bag.gameObject, ContentBag);
                atlas.ChangeSprite(go.transform.Find("Background/Icon"), null);
                Item_bag _item = go.GetOrAdd<Item_bag>();
                _item.FindGameObj(buyHint, atlas, buyEntity);
                mProp.Add(go);
            }
        }
    }

    /// <summary>
    /// Stores the per-pack purchase counts and builds one entry per recharge config row, in place
    /// of the entries an earlier call built.
    /// </summary>
    void OnPayCountAnswer(List<PayTimesAnswerItem> _List)
    {
        mPayTimesItemList = _List;
        // The old entries are destroyed first, so repeated answers do not stack duplicates.
        foreach (Transform old in Content)
        {
            Destroy(old.gameObject);
        }
        foreach (KeyValuePair<int, RechargeItem_data> item in ConfigManager.RechargeConfig)
        {
            CreateItem(item.Value);
        }
    }

    /// <summary>
    /// The first entry with a matching id decides the result: a count of 0 gives true, any other
    /// count gives false. A pack with no entry counts as already bought, so it shows no
    /// first-purchase bonus.
    /// </summary>
    bool IsFirstBuy(int _id)
    {
        foreach (PayTimesAnswerItem item in mPayTimesItemList)
        {
            if (item.id == _id && item.times == 0)
            {
                return true;
            }
            else if (item.id == _id && item.times != 0)
            {
                return false;
            }
        }
        return false;

    }

    protected override void InitUI()
    {
        base.InitUI();
        OnPayCountAnswer(BagDataManager.Instance.mPayTimeAnswer);
        OnProp();
    }

    void CreateItem(RechargeItem_data data)
    {
        GameObject go = StaticFuntion.CreatePrefabSetZero(Item.gameObject, Content);
        atlas.ChangeSprite(go.transform.Find("Background/Icon"), data.iconName);
        go.transform.Find("Comp_jewel/Image/Text").SetText(data.jewelNum.ToString());
        // Only packs never bought show the firstExcharge panel; for the others the panel is
        // hidden.
        if (IsFirstBuy(data.id))
        {
            go.transform.Find("Background/Panel/Num").SetNumber(data.firstExcharge);
        }
        else
        {
            go.transform.Find("Background/Panel").SetActive(false);
        }

        go.transform.Find("Btn_Buy/Text").SetText(string.Format(L10N.Localize("￥  {0}"), data.rmb));
        
        // The config row rides on the button's listener, so the one shared click handler can tell
        // which pack was pressed.
        go.transform.Find("Btn_Buy").GetOrAdd<uEventListener>().parameter = data;
        go.transform.Find("Btn_Buy").GetOrAdd<uEventListener>().Reset();
        go.transform.Find("Btn_Buy").GetOrAdd<uEventListener>().PointerClicked += Btn_Buy_PointerClicked;

    }

    void Btn_Buy_PointerClicked(UnityEngine.EventSystems.PointerEventData obj)
    {
        // pointerPress is the Btn_Buy object that took the click; its listener carries the row set
        // in CreateItem.
        RechargeItem_data data = (RechargeItem_data)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        WechatPlatform.defaultPlatform.Pay(data.id, 0f, string.Empty, string.Empty, string.Empty);
        LoadingIndicator.Show(L10N.Localize("请求支付..."));
        // The indicator is hidden after 20 seconds even if no payment result arrives.
        // HideLoadingUI can schedule another hide, and each coroutine hides it when its own delay
        // ends.
        StartCoroutine(HideLoadingDelay(20f));
    }

    public void HideLoadingUI(float _time)
    {
        StartCoroutine(HideLoadingDelay(_time));
    }

    IEnumerator HideLoadingDelay(float time)
    {
        yield return new WaitForSeconds(time);
        LoadingIndicator.Hide(true);
    }

    void OnClose()
    {
        BagDataManager.isBagUI = false;
        Destroy(gameObject);
    }

    void OnProp()
    {
        foreach (KeyValuePair<int, Prop_data> item in ConfigManager.PropConfig)
        {
            // Only rows flagged showItem 1 appear in the prop shop.
            if (item.Value.showItem == 1)
            {
                PropShop(item.Value);
            }
        }
    }

    void PropShop(Prop_data data)
    {
        GameObject go = StaticFuntion.CreatePrefabSetZero(Item_Prpo.gameObject, ContentPrpo);
        atlas.ChangeSprite(go.transform.Find("Background/Icon"), data.iconName);
        Item_prpo _item_Prop = go.GetOrAdd<Item_prpo>();
        _item_Prop.PropShop(data, buyHint);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        CloseBtn.GetOrAdd<Button>().onClick.AddListener(OnClose);
        GameBackend.PayTimeAnswer += OnPayCountAnswer;
        Btn_zuanshi.GetOrAdd<Button>().onClick.AddListener(OnJewelBtn);
        Btn_beibao.GetOrAdd<Button>().onClick.AddListener(OnBagBtn);
        Btn_daoju.GetOrAdd<Button>().onClick.AddListener(OnPropBtn);
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        CloseBtn.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
        GameBackend.PayTimeAnswer -= OnPayCountAnswer;
        Btn_zuanshi.GetOrAdd<Button>().onClick.RemoveListener(OnJewelBtn);
        Btn_beibao.GetOrAdd<Button>().onClick.RemoveListener(OnBagBtn);
        Btn_daoju.GetOrAdd<Button>().onClick.RemoveListener(OnPropBtn);
        LotteryUI.openBag -= OnBagBtn;
		LotteryUI.buyZuanShi -= OnJewelBtn;
    }

    void OnPropBtn()
    {
        Btn_Lists(true, false, false);
    }

    public void OnJewelBtn()
    {
        Btn_Lists(false, true, false);
    }

    void OnBagBtn()
    {
        Btn_Lists(false, false, true);
    }

    /// <summary>
    /// Each tab pairs a highlight image with its scroll view. Every caller passes exactly one true,
    /// so one view shows at a time.
    /// </summary>
    void Btn_Lists(bool _prop, bool _jewel, bool _bag)
    {
        Ima_daoju.SetActive(_prop);
        PropContent.SetActive(_prop);
        Ima_beibao.SetActive(_bag);
        BagContent.SetActive(_bag);
        Ima_zuanshi.SetActive(_jewel);
        JewelContent.SetActive(_jewel);
    }

    public static void ShowUI()
    {
        // Raises the flag that OnClose lowers, then asks GUIManager to show the window by name.
        BagDataManager.isBagUI = true;
        GUIManager.Instance.ShowChildUI<BuyDiamondUI>("BuyDiamondUI", null);
    }



}
