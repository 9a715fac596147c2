/*
 * Shows one bag slot and handles clicks on it. BuyDiamondUI calls FindGameObj once to cache
 * transforms and the shared dialogs, then UpdateProp to bind an entry, or Clear to blank it. A
 * click on a filled slot opens BuyEntity for items of type 实物 not yet applied for. For other items
 * it opens BuyHint in use mode, if their config allows use from the bag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using protocol.v2;

public class Item_bag : UIBase
{
    Transform Text_Name;
    Transform Text_TimeLimit;
    Transform Text_Num;
    int Count;
    BuyHint mBuy;
    Sprite sprite;
    public PackageItemChangeData item;
    Transform Icon;

    AtlasCollection atlas;
    PackageItemChangeData packageItemChangeData;
    BuyEntity buyEntity;
    Transform UseRes;
    /// <summary>
    /// Must run before UpdateProp, Clear or any click, since those all use what is cached here.
    /// </summary>
    public void FindGameObj(BuyHint _buyhint, AtlasCollection _atlas, BuyEntity _BuyEntity)
    {
        Text_Name = transform.Find("Text_Name");
        Text_TimeLimit = transform.Find("Text_TimeLimit");
        Text_Num = transform.Find("Text_Num");
        Icon = transform.Find("Background/Icon");
        UseRes = transform.Find("UseRes");
        mBuy = _buyhint;
        atlas = _atlas;
        buyEntity = _BuyEntity;
    }




    public void UpdateProp(PackageItemChangeData item)
    {
        this.item = item;
        Prop_data _prop = BagDataManager.Instance.findConfigItemById(item.configItemId);
        // Only items of type 实物 set the UseRes marker, shown when hasApplyGetItem is 1; for other
        // types it is left as it was.
        if(_prop.type=="实物")
        {
            if(item.hasApplyGetItem==1)
            {
                hasApplyGetItem(true);
            }
            else
            {
                hasApplyGetItem(false);
            }
        }

        UpdateUI();

    }
    void UpdateUI()
    {
        Prop_data _prop = BagDataManager.Instance.findConfigItemById(item.configItemId);
        // The description is split on the full-width comma. Only its first part is shown, and only
        // for items without expiry.
        string[] desc = _prop.descript.Split('，');

        atlas.ChangeSprite(Icon, _prop.iconName);

        Icon.parent.SetActive(true);


        Icon.GetComponent<Image>().SetNativeSize();
        // The sprite is cached so the use dialog can show the same icon.
        sprite = Icon.GetComponent<Image>().sprite;
        Text_Num.SetText(L10N.Localize("X" + item.finalNum.ToString()));
        if (_prop.expireTime == 0)
        {
            Text_TimeLimit.SetText(desc[0]);
        }
        else
        {
            Text_TimeLimit.SetText(formatLongToTimeStr());
        }

        Text_Name.SetText(_prop.name);
    }


    void UseProp(UnityEngine.EventSystems.PointerEventData obj)
    {
        // Clear hides the icon's parent, so clicks on cleared slots do nothing.
        if (Icon.parent.gameObject.activeSelf)
        {
            Prop_data _prop = BagDataManager.Instance.findConfigItemById(item.configItemId);
            if(_prop.type=="实物")
            {
                if (item.hasApplyGetItem == 1)
                {
                    MessageBox.Prompt(L10N.Localize("该物品已使用"), 3);
                    return;
                }

                buyEntity.gameObject.SetActive(true);
                buyEntity.Id(item.id, _prop.name);
                return;
            }
            else
            {
                // Items with bagUse 0 ignore the click.
                if (_prop.bagUse == 0) return;
                mBuy.gameObject.SetActive(true);
                mBuy.UseProp(sprite, item);
            }
          
        }
    }


    protected override void OnAddListener()
    {
        base.OnAddListener();
        transform.GetOrAdd<uEventListener>().PointerClicked += UseProp;
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        transform.GetOrAdd<uEventListener>().PointerClicked -= UseProp;

    }

    public void Clear()
    {
        Icon.parent.SetActive(false);
        Text_Num.SetText(string.Empty);
        Text_TimeLimit.SetText(string.Empty);
        Text_Name.SetText(string.Empty);
    }

    public void hasApplyGetItem(bool applied)
    {
        UseRes.SetActive(applied);
    }

    string DueTime;
    /// <summary>
    /// Remaining time is expireTime minutes in milliseconds, plus gotTime, minus the current Unix
    /// time in milliseconds, split into days, hours and minutes. Only two or more whole days use
    /// the day form; otherwise the total hours are shown. So 30 hours left gives day 1 and hour 6,
    /// printed as 30 hours and 0 minutes.
    /// </summary>
    public string formatLongToTimeStr()
    {
        Prop_data _prop = BagDataManager.Instance.findConfigItemById(item.configItemId);
        TimeSpan sinceEpoch = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string currentSeconds = Convert.ToInt64(sinceEpoch.TotalSeconds).ToString();

        long everyTime = _prop.expireTime * 60 * 1000;
        everyTime += item.gotTime;
        long currentTimeMillis = long.Parse(currentSeconds) * 1000;
        everyTime -= currentTimeMillis;
        long minute = 0;
        long second = 0;
        long day = 0;
        long hour = 0;
        second = everyTime / 1000;
        if (second > 60)
        {
            minute = second / 60;
            second = second % 60;
        }
        if (minute > 60)
        {
            hour = minute / 60;
            minute = minute % 60;
        }
        if (hour > 24)
        {
            day = hour / 24;
            hour = hour % 24;
        }
        if (day > 1)
        {
           
            DueTime = day.ToString() + "天" + hour.ToString() + "小时到期";
        }
        else
        {
          
            DueTime = (day * 24 + hour).ToString() + "小时" + minute.ToString() + "分钟到期";
        }
        return DueTime;
    }
}
