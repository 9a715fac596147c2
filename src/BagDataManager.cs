/*
 * Keeps the client's bag as a list sorted by each item's configured index and applies server
 * change notices to it. UpdateBag sends each change to an add, modify or remove helper. Each
 * helper re-sorts the list and refreshes the shop UI while isBagUI is set. The modify and remove
 * paths also redraw RoomUIExtraTimer while its isTime flag is set. Reductions and removals go
 * through UpdateBagAndPlayerData, which stamps cooldowns in usedItem or clears the local player's
 * totals. A separate set of methods handles first-purchase recharge records and analytics reports.
 */
using System;
using System.Collections.Generic;
using protocol.v2;

public class mBagPropData : IComparer<PackageItemChangeData>
{
    /// <summary>
    /// Sorts ascending by config indexNo: indexNo 3 against 7 gives -4, so the first entry goes
    /// earlier. Both configItemIds must exist in PropConfig, because the looked-up records are read
    /// directly.
    /// </summary>
    public int Compare(PackageItemChangeData x, PackageItemChangeData y)
    {
        Prop_data PropOne = BagDataManager.Instance.findConfigItemById(x.configItemId);
        Prop_data PropTwo = BagDataManager.Instance.findConfigItemById(y.configItemId);
        return PropOne.indexNo - PropTwo.indexNo;
    }
}

public class BagDataManager
{
    private static BagDataManager mInstance = null;

    public List<PackageItemChangeData> mBagData = new List<PackageItemChangeData>();

    /// <summary>
    /// A key that is still present means that item's cooldown has not run out, because
    /// UsePropgotTime removes the entries that have passed.
    /// </summary>
    public Dictionary<int, long> usedItem = new Dictionary<int, long>();

    /// <summary>
    /// Replaced as a whole by FirstBuyJewel and changed in place by CloseFirstBuyJewel.
    /// </summary>
    public List<PayTimesAnswerItem> mPayTimeAnswer = new List<PayTimesAnswerItem>();
    public static BagDataManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new BagDataManager();
            }
            return mInstance;
        }
    }

    public static bool isBagUI 
    {
        get;
        set;
    }
    /// <summary>
    /// 接收包裹信息
    /// </summary>
    /// <param name="_data"></param>
    public void InitBagData(PackageAnswer _data)
    {
        // The bag keeps the answer's own list object and sorts it in place.
        mBagData = _data.pkg;
        mBagData.Sort(new mBagPropData());;
    }

    public void UpdateBag(PackageChangeNotify _notify)
    {
        // EXPIRED and unknown change types leave the bag untouched.
        foreach (PackageItemChangeData item in _notify.item)
        {
            switch (item.changeType)
            {
                case PackageChangeType.GAIN:
                    AddProp(item);
                    break;
                case PackageChangeType.MODIFY:
                    UpdateProp(item);
                    break;
                case PackageChangeType.CONSUME:
                    RemoveProp(item);
                    break;
                case PackageChangeType.EXPIRED:
                    break;
                default:
                    break;
            }
        }
    }


    private void RemoveProp(PackageItemChangeData data)
    {
        // Entries are matched by their own id, not configItemId, and only the first match is
        // removed. The break right after Remove stops the foreach before it touches the modified
        // list, which would throw.
        foreach (PackageItemChangeData _data in mBagData)
        {
            if (data.id == _data.id)
            {
                mBagData.Remove(_data);
                UpdateBagAndPlayerData(_data);
                break;
            }
        }
        mBagData.Sort(new mBagPropData());
        if (RoomUIExtraTimer.isTime)
        {
            RoomUIExtraTimer.Instance.InitUI();
        }
        BagResetData();
    }

    private void UpdateProp(PackageItemChangeData data)
    {
        foreach (PackageItemChangeData _data in mBagData)
        {
            if (_data.id == data.id)
            {
                // The stored entry is replaced by the incoming object. Only a drop in finalNum,
                // such as 3 to 2, counts as use and reaches UpdateBagAndPlayerData. An id with no
                // stored match changes nothing.
                int oldNum = _data.finalNum;
                int newNum = data.finalNum;
                mBagData.Remove(_data);
                mBagData.Add(data);
                if (newNum < oldNum)
                {
                    UpdateBagAndPlayerData(data);
                }
                break;
             }
        }
        mBagData.Sort(new mBagPropData());
        if (RoomUIExtraTimer.isTime)
        {
            RoomUIExtraTimer.Instance.InitUI();
        }
         BagResetData(); 
    }

    /// <summary>
    /// The first two card types get a fresh timestamp. The third zeroes the local player's win and
    /// game totals and redraws MainUI only while in the hall.
    /// </summary>
    private void UpdateBagAndPlayerData(PackageItemChangeData packageItem)
    {
        Prop_data prop = findConfigItemById(packageItem.configItemId);
        string type = prop.type;
        // Only these card types are recorded in usedItem, keyed by config item id, with the use
        // time in epoch milliseconds as UsePropStateData stores it.
        if (type.Equals("双倍经验卡") || type.Equals("经验保护卡"))
        {
            usedItem[packageItem.configItemId] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds;
        }
        if (type.Equals("负分清零卡"))
        {
            DataPool.Instance.localPlayer.totalWinTimes = 0;
            DataPool.Instance.localPlayer.totalTimes = 0;
            if (GameMode.gameState == GameState.InTheHall)
            {
                MainUI.UpdateUI();
            }
        }
    }

    private void AddProp(PackageItemChangeData data)
    {
        mBagData.Add(data);
        mBagData.Sort(new mBagPropData()); 
        BagResetData();
    }

    private void BagResetData()
    {
        if (isBagUI)
        {
            BuyDiamondUI.instance.ResetData();
        }
    }

    /// <summary>
    /// Does a linear scan over PropConfig values and returns the first record with a matching id,
    /// or null if none matches.
    /// </summary>
    public Prop_data findConfigItemById(int configItemId)
    {
        foreach (var item in ConfigManager.PropConfig.Values)
        {
            if (item.id == configItemId)
            {
                return item;
            }
        }
        return null;
    }

    public void UsePropStateData(ItemUseInfAnswer _data)
    {
        // Server times overwrite any local stamp for the same id.
        foreach (ItemUseInf items in _data.itemUseInf)
        {
    

            // use_time is compared below as epoch milliseconds. Each world login sends the list again.
            usedItem[items.item_id] = items.use_time;
           
        }
    }
    /// <summary>
    /// Prunes expired entries first, so true means this prop's cooldown is still running.
    /// </summary>
    public bool UsePropTime(Prop_data _data)
    {
        UsePropgotTime();
        return usedItem.ContainsKey(_data.id);
    }

    private void UsePropgotTime()
    {
        // The current time is taken in whole seconds, rounded by Convert.ToInt64, then scaled to
        // milliseconds. An entry expires once its use time plus CdTime minutes is earlier than
        // that: used at 1,000,000 ms with CdTime 30, it ends at 2,800,000 ms. Keys are collected
        // first because removing from a Dictionary while enumerating it throws.
        long temp = 0;
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string currentTime = Convert.ToInt64(ts.TotalSeconds).ToString();
        long currenttimes = long.Parse(currentTime) * 1000;
        List<int> expiredItems = new List<int>();
        foreach (KeyValuePair<int,long> item in usedItem)
        {
            Prop_data temp2 = findConfigItemById(item.Key);
            temp = item.Value + temp2.CdTime * 60 * 1000;
            if (temp < currenttimes)
            {
                expiredItems.Add(item.Key);
            }
        }
        foreach (int key in expiredItems)
        {
            usedItem.Remove(key);
        }
    }

    public void FirstBuyJewel(PayTimesAnswer _answer)
    {
        mPayTimeAnswer = _answer.payTimes;
    }

    /// <summary>
    /// Finds the recharge entry for the paid amount, reports it through Umeng.GA.Pay and sets that
    /// entry's pay times to 1. An amount that matches no entry does nothing.
    /// </summary>
    public void UmengAndFirstBuyJewel(int _Num)
    {
        int temp = tempID(_Num);
        if (temp != -1)
        {
            UmengPay(temp, _Num);
            CloseFirstBuyJewel(temp);
        }
    }

    private void CloseFirstBuyJewel(int _itemID)
    {
        foreach (PayTimesAnswerItem item in mPayTimeAnswer)
        {
            if (item.id == _itemID)
            {
                item.times = 1;
                break;
            }
        }
    }


    private void UmengPay(int _itemID, int _Num)
    {
        foreach (var item in ConfigManager.RechargeConfig)
        {
            if (_itemID == item.Value.id)
            {
                Umeng.GA.Pay(item.Value.rmb, Umeng.GA.PaySource.WeChat, _Num);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first recharge id, in dictionary order, whose jewelNum alone or jewelNum plus
    /// firstExcharge equals the amount, otherwise -1. For example, jewelNum 60 with firstExcharge
    /// 60 matches both 60 and 120.
    /// </summary>
    private int tempID(int _Num) 
    {
        foreach (var item in ConfigManager.RechargeConfig)
        {
            int temp = item.Value.jewelNum + item.Value.firstExcharge;
            if (temp == _Num || item.Value.jewelNum == _Num)
            {
                return item.Value.id;
            }
        }

        return -1;
    }

    /// <summary>
    /// Only items with a positive changeNum are reported, using their config id and price.
    /// </summary>
    public void UmengPropStatistics(PackageChangeNotify _item)
    {
        foreach (PackageItemChangeData item in _item.item)
        {
            Prop_data temp = findConfigItemById(item.configItemId);
            if (item.changeNum > 0)
            {
                Umeng.GA.Buy(temp.id.ToString(), item.changeNum, temp.price);
            }
        }
    }
}
