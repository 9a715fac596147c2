using System;
using protocol.v2;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 道具商城
/// </summary>
public class Item_prpo : UIBase
{
    private string type;//类型
    private string TimeLimit;//名称
    private int price;
    private string iconName;
    private string introduce;
    private string descript;
    private Transform Text_price;
    private Transform Text_Name;
    private BuyHint mBuy ;
    protected Transform Text_TimeLimit;
    private Sprite sprite;
    private Transform Icon;
    private Prop_data mProp;
    /// <summary>
    /// The sprite is read once here, and that same sprite is later passed to the purchase prompt.
    /// Called from PropShop, as the entry may be filled under a hidden tab, before its Awake.
    /// </summary>
    private void FindGameObj()
    {
        Text_price = transform.Find("Comp_jewel/Image/Text");
        Text_Name = transform.Find("Text_Name");
        Text_TimeLimit = transform.Find("Text_TimeLimit");
        Icon = transform.Find("Background/Icon");
        Icon.GetComponent<Image>().SetNativeSize();
        sprite = Icon.GetComponent<Image>().sprite;
    }
    protected override void InitUI() {

        base.InitUI();

    }
    public void PropShop(Prop_data data,BuyHint _mBuy)
    {
        FindGameObj();
        mProp = data;
        mBuy = _mBuy;
        type = data.type;
        TimeLimit = data.name;
        iconName = data.iconName;
        introduce = data.introduce;
        descript = data.descript;
        price = data.price;
        
        // The type and the name must be set before UpdateItem runs, because it reads them.
        UpdateItem();
    }
    //修改道具条目信息
    void UpdateItem()
    {
        
        // Only these two types show a time limit. Their name must contain the character '水', and
        // the text between its first and second occurrence is shown, e.g. "A水B水C" shows "B".
        if(type == "经验保护卡" ||type == "双倍经验卡")
        {
            string[] s = TimeLimit.Split("水"[0]);
            Text_TimeLimit.SetText(s[1]);
        }
        
        Text_price.SetText(price.ToString());
        Text_Name.SetText(type);
    }

    

    protected override void OnAddListener()
    {
        base.OnAddListener();

        transform.GetOrAdd<uEventListener>().PointerClicked += BuyProp;
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        transform.GetOrAdd<uEventListener>().PointerClicked -= BuyProp;
    }

    void BuyProp(UnityEngine.EventSystems.PointerEventData obj)
    {
        

        // The shared prompt is activated before BuyProp fills it with this entry's sprite and
        // data.
        mBuy.gameObject.SetActive(true);
        mBuy.BuyProp(sprite, mProp);

    }

}
