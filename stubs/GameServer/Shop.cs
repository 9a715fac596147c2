// Stands in for the game's world server: the shop, the bag, item use, physical prizes and payments.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using protocol.v2;

public partial class GameServer
{
    readonly JsonElement[] recharges = Config("Assets/Resources/Config/RechargeConfig.json");
    int lastItemId;

    void InitShop()
    {
        On<PayTimesRequest>(CommandID.PAY_TIMES_REQUEST, (s, r) =>
        {
            PayTimesAnswer answer = new PayTimesAnswer();
            answer.payTimes.AddRange(recharges.Select(p => new PayTimesAnswerItem { id = Int(p, "id"), times = s.role.payTimes.GetValueOrDefault(Int(p, "id")) }));
            Send(s, CommandID.PAY_TIMES_ANSWER, answer);
        });
        On<PackageRequest>(CommandID.PACKAGE_REQUEST, (s, r) =>
        {
            PackageAnswer answer = new PackageAnswer();
            answer.pkg.AddRange(s.role.bag.Select(i => Copy(i, PackageChangeType.GAIN, 0)));
            Send(s, CommandID.PACKAGE_ANSWER, answer);
        });
        On<ItemUseInfRequest>(CommandID.ITEM_USE_INF_REQUEST, (s, r) =>
        {
            ItemUseInfAnswer answer = new ItemUseInfAnswer();
            answer.itemUseInf.AddRange(s.role.used.Where(u => Active(u.Key, u.Value)).Select(u => new ItemUseInf { item_id = u.Key, use_time = u.Value }));
            Send(s, CommandID.ITEM_USE_INF_ANSWER, answer);
        });
        On<BuyItemsRequest>(CommandID.BUY_ITEMS_REQUEST, Buy);
        On<UsePackageItemRequest>(CommandID.USE_PACKAGE_ITEMS_REQUEST, Use);
        On<ApplyGetItemRequest>(CommandID.APPLY_GET_ITEM_REQUEST, ApplyGetItem);
    }

    JsonElement Prop(int id)
    {
        return props.FirstOrDefault(p => Int(p, "id") == id);
    }

    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// A card used at useTime still works for its CdTime minutes.
    /// </summary>
    bool Active(int configItemId, long useTime)
    {
        return useTime + Int(Prop(configItemId), "CdTime") * 60000L > Now();
    }

    static PackageItemChangeData Copy(PackageItemChangeData i, PackageChangeType type, int changeNum)
    {
        return new PackageItemChangeData { id = i.id, configItemId = i.configItemId, finalNum = i.finalNum, gotTime = i.gotTime, hasApplyGetItem = i.hasApplyGetItem, changeType = type, changeNum = changeNum };
    }

    void BagChange(Role role, PackageChangeReason reason, PackageItemChangeData item)
    {
        PackageChangeNotify notify = new PackageChangeNotify { changeReason = reason };
        notify.item.Add(item);
        Notify(role.uid, CommandID.PACKAGE_CHANGE_NOTIFY, notify);
    }

    /// <summary>
    /// Adds props to the role's bag, one entry per config id. Every gain is told as FROM_BUY: the reason the client
    /// applies to its bag without anything else.
    /// </summary>
    void Gain(Role role, int configItemId, int num)
    {
        PackageItemChangeData item = role.bag.Find(i => i.configItemId == configItemId);
        PackageChangeType type = PackageChangeType.MODIFY;
        if (item == null)
        {
            item = new PackageItemChangeData { id = ++lastItemId, configItemId = configItemId, gotTime = Now() };
            role.bag.Add(item);
            type = PackageChangeType.GAIN;
        }
        item.finalNum += num;
        BagChange(role, PackageChangeReason.FROM_BUY, Copy(item, type, num));
    }

    void Buy(Session s, BuyItemsRequest r)
    {
        JsonElement prop = Prop(r.item_id);
        BuyItemsError error = BuyItemsError.BUY_SUCCESS;
        if (prop.ValueKind == JsonValueKind.Undefined || Int(prop, "showItem") != 1)
        {
            error = BuyItemsError.NO_ITEM;
        }
        else if (r.item_num < 1 || r.item_num > 9999)
        {
            error = BuyItemsError.INVALID_ITEM_NUM;
        }
        else if (Int(prop, "price") * r.item_num > s.role.info.money)
        {
            error = BuyItemsError.NO_DIAMOND;
        }
        else
        {
            AddMoney(s.role, -Int(prop, "price") * r.item_num);
            Gain(s.role, r.item_id, r.item_num);
        }
        Send(s, CommandID.BUY_ITEMS_ANSWER, new BuyItemsAnswer { errorBuyItems = error });
    }

    /// <summary>
    /// State 1 is success. The experience cards are remembered from their use on (ITEM_USE_INF) and cannot be used
    /// again while one works; the negative-score reset card clears the role's games and wins.
    /// </summary>
    void Use(Session s, UsePackageItemRequest r)
    {
        Role role = s.role;
        PackageItemChangeData item = role.bag.Find(i => i.id == r.id);
        JsonElement prop = item == null ? default(JsonElement) : Prop(item.configItemId);
        long used;
        if (item == null || Int(prop, "bagUse") == 0 || Str(prop, "type") == "实物" || r.num < 1 || r.num > item.finalNum
            || role.used.TryGetValue(item.configItemId, out used) && Active(item.configItemId, used))
        {
            Send(s, CommandID.USE_PACKAGE_ITEMS_ANSWER, new UsePackageItemAnswer { state = 0 });
            return;
        }
        string type = Str(prop, "type");
        if (type == "双倍经验卡" || type == "经验保护卡")
        {
            role.used[item.configItemId] = Now();
        }
        if (type == "负分清零卡")
        {
            role.info.totalTimes = role.info.totalWinTimes = 0;
        }
        item.finalNum -= r.num;
        if (item.finalNum == 0)
        {
            role.bag.Remove(item);
        }
        BagChange(role, PackageChangeReason.FROM_USE, Copy(item, item.finalNum == 0 ? PackageChangeType.CONSUME : PackageChangeType.MODIFY, -r.num));
        Send(s, CommandID.USE_PACKAGE_ITEMS_ANSWER, new UsePackageItemAnswer { state = 1 });
    }

    /// <summary>
    /// A physical prize in the bag is applied for once, before it expires, with a name, a phone number and an address.
    /// </summary>
    void ApplyGetItem(Session s, ApplyGetItemRequest r)
    {
        PackageItemChangeData item = s.role.bag.Find(i => i.id == r.packId);
        JsonElement prop = item == null ? default(JsonElement) : Prop(item.configItemId);
        ApplyGetItemError error = ApplyGetItemError.APPLY_SUCCESS;
        if (item == null || Str(prop, "type") != "实物")
        {
            error = ApplyGetItemError.NO_ITEM;
        }
        else if (item.hasApplyGetItem == 1)
        {
            error = ApplyGetItemError.APPLY_TIMES;
        }
        else if (Int(prop, "expireTime") > 0 && item.gotTime + Int(prop, "expireTime") * 60000L < Now())
        {
            error = ApplyGetItemError.DELAY_APPLY;
        }
        else if (string.IsNullOrEmpty(r.name) || string.IsNullOrEmpty(r.telNo) || string.IsNullOrEmpty(r.address))
        {
            error = ApplyGetItemError.ERROR_ADDRESS;
        }
        else
        {
            item.hasApplyGetItem = 1;
            BagChange(s.role, PackageChangeReason.FROM_USE, Copy(item, PackageChangeType.MODIFY, 0));
        }
        Send(s, CommandID.APPLY_GET_ITEM_ANSWER, new ApplyGetItemAnswer { error = error });
    }

    /// <summary>
    /// Marks a purchase of the recharge pack rechargeId paid, as the payment service's callback would: the diamonds
    /// (with the first-purchase bonus the first time) go to the role, which gets PAY_NOTIFY.
    /// </summary>
    public void MarkPaid(int uid, int rechargeId)
    {
        lock (this)
        {
            Role role = roles[uid];
            JsonElement pack = recharges.First(p => Int(p, "id") == rechargeId);
            int times = role.payTimes.GetValueOrDefault(rechargeId);
            int diamonds = Int(pack, "jewelNum") + (times == 0 ? Int(pack, "firstExcharge") : 0);
            role.payTimes[rechargeId] = times + 1;
            AddMoney(role, diamonds);
            Notify(uid, CommandID.PAY_NOTIFY, new PayNotify { gotDiamond = diamonds });
        }
    }
}
