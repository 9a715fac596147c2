/*
 * Drives the client's shop through Play by clicking, typing, waiting on screen text and reading
 * screen dumps, while it steers the in-process server by marking payments, sending messages and
 * editing role records. The tests cover diamond top-ups, prop buying with its quantity limits,
 * card use and its effect after a new login, the shop opened from the lottery, and the physical
 * prize claim. OpenShop sets uid, and later server lookups in the same test use it. Choose, Buy
 * and Use build on one another, so each expects the shop to be open already.
 */
extern alias server;
using System;
using Xunit;

// The shop and bag jobs (BuyDiamondUI and its three tabs), against the server stand-in in this process.
[Collection("Game")]
public class ShopTests : IDisposable
{
    const string Shop = "UIRoot/MainUI/BuyDiamondUI";
    /// <summary>
    /// Pack is the first diamond-pack row, Hint is the confirm dialog for buying or using an item,
    /// and Form is the prize-claim form.
    /// </summary>
    const string Pack = Shop + "/Comp_Window/Scroll View/Viewport/Content/Item(Clone)";
    const string Hint = Shop + "/Hint";
    const string Form = Shop + "/Entity";
    readonly Play play = new Play();
    /// <summary>
    /// Only OpenShop sets this, so tests that call play.Guest directly read
    /// DataPool.Instance.LocalUID instead.
    /// </summary>
    int uid;

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test starts
    /// with its own Play.
    /// </summary>
    public void Dispose()
    {
        play.Dispose();
    }

    /// <summary>
    /// Clones after the first carry a "#i" suffix, so Prop(0) ends in "Item_prpo(Clone)" and
    /// Prop(2) ends in "Item_prpo(Clone)#2".
    /// </summary>
    static string Prop(int i)
    {
        return Shop + "/Comp_Window/Scroll View prop/Viewport/Content/Item_prpo(Clone)" + (i == 0 ? "" : "#" + i);
    }

    /// <summary>
    /// This uses the same suffix scheme as Prop, applied to the bag tab's rows.
    /// </summary>
    static string Bag(int i)
    {
        return Shop + "/Comp_Window/Scroll View bag/Viewport/Content/Item_Bag(Clone)" + (i == 0 ? "" : "#" + i);
    }

    // A new guest in the hall with the shop open; with 120 diamonds (the first 6-yuan pack, paid) if asked.
    void OpenShop(bool paid)
    {
        play.Guest("买家");
        // This is read right after Guest, so the login must already have set the local UID.
        uid = DataPool.Instance.LocalUID;
        if (paid)
        {
            play.server.MarkPaid(uid, 1);
            // Waiting for the label means the tests start from a known balance of 120 before any
            // purchase.
            play.WaitFor("Lbl_diamondNum: 120");
        }
        play.Click("UIRoot/MainUI/Comp_topUI/Img_diamond/Btn_AddDiamond");
        // The bag tab button shows that the shop has opened before any tab is clicked.
        play.WaitFor(Shop + "/Btn_Lists/Btn_beibao");
    }

    void Choose(int prop)
    {
        // The prop tab must be shown first, or else the Prop path does not exist yet.
        play.Click(Shop + "/Btn_Lists/Btn_daoju");
        play.Click(Prop(prop));
    }

    void Buy(int prop)
    {
        Choose(prop);
        play.Click(Hint + "/Btn_OK");
    }

    void Use(int slot, string name)
    {
        play.Click(Shop + "/Btn_Lists/Btn_beibao");
        // Waiting for the name makes Use fail rather than use the wrong card when slots have
        // moved.
        play.WaitFor(Bag(slot) + "/Text_Name: " + name);
        play.Click(Bag(slot));
        play.Click(Hint + "/Btn_OK");
    }

    [Fact]
    public void DiamondsArriveOnlyWhenPaidWithTheFirstBuyBonusOnce()
    {
        play.Guest("买家");
        play.Click("UIRoot/MainUI/Comp_topUI/Img_diamond/Btn_AddDiamond");
        play.Click(Shop + "/Btn_Lists/Btn_zuanshi");
        // Before the first buy, the 6-yuan pack shows 60 in its Panel.
        Assert.Contains(Pack + "/Background/Panel/Num: 60", play.WaitFor(Pack + "/Btn_Buy: [button] ￥  6"));
        play.Click(Pack + "/Btn_Buy");
        // The balance stays 0 while payment is pending, because diamonds arrive only after
        // MarkPaid.
        Assert.Contains("Lbl_diamondNum: 0", play.WaitFor("请求支付..."));
        play.server.MarkPaid(DataPool.Instance.LocalUID, 1);
        // The first payment for the pack grants 120, twice the 60 shown.
        play.WaitFor("WuPinHuoDe/Text: 钻石X120");
        play.WaitFor("Lbl_diamondNum: 120");
        play.Click(Shop + "/CloseBtn");
        play.Click("UIRoot/MainUI/Comp_topUI/Img_diamond/Btn_AddDiamond");
        // After the first buy, the pack row no longer has its Panel child.
        Assert.DoesNotContain(Pack + "/Background/Panel", play.WaitFor(Pack + "/Btn_Buy"));
        play.Do("wait 1.5");
        play.server.MarkPaid(DataPool.Instance.LocalUID, 1);
        // The second payment grants only the listed 60, so the balance is 120 + 60 = 180.
        play.WaitFor("WuPinHuoDe/Text: 钻石X60");
        play.WaitFor("Lbl_diamondNum: 180");
    }

    [Fact]
    public void APropCostsItsPriceTimesTheQuantityWithinOneTo9999()
    {
        OpenShop(true);
        Buy(0);
        play.WaitFor("购买成功");
        // One prop 0 at the default quantity costs 20, so 120 − 20 = 100.
        play.WaitFor("Lbl_diamondNum: 100");
        play.Click(Shop + "/Btn_Lists/Btn_beibao");
        play.WaitFor(Bag(0) + "/Text_Num: X1");

        Choose(2);
        // Prune at quantity 1 stays at 1 and Add then gives 2, so the lower bound holds.
        play.Click(Hint + "/Ima_Btn/Btn_Prune");
        play.Click(Hint + "/Ima_Btn/Btn_Add");
        Assert.Contains(Hint + "/Ima_Num/Input_Num: [input] 2", play.Do("screen"));
        play.Do("type " + Hint + "/Ima_Num/Input_Num 9999");
        // Add at 9999 leaves 9999 unchanged, which is the upper bound.
        play.Click(Hint + "/Ima_Btn/Btn_Add");
        Assert.Contains(Hint + "/Ima_Num/Input_Num: [input] 9999", play.Do("screen"));
        play.Click(Hint + "/Btn_OK");
        string screen = play.WaitFor("钻石不够");
        // When diamonds run short, the shop switches to the diamond packs and hides the prop rows.
        Assert.Contains(Pack + "/Btn_Buy", screen);
        Assert.DoesNotContain(Prop(2), screen);

        Choose(2);
        play.Do("type " + Hint + "/Ima_Num/Input_Num 0");
        play.Click(Hint + "/Btn_OK");
        play.WaitFor("购买数量无效");
        // A quantity of 0 is rejected and nothing is charged.
        Assert.Contains("Lbl_diamondNum: 100", play.Do("screen"));
    }

    [Fact]
    public void UsedCardsAreRememberedAndTheResetCardClearsTheCounters()
    {
        OpenShop(true);
        play.server.Execute("send " + uid + " MODIFY_ATTRIB_ANSWER {\"uid\":" + uid + ",\"type\":\"ATTRIB_TOTAL_TIMES\",\"data\":4}");
        // The client and the server role are both set to 4, so the reset card can be checked on
        // each side.
        play.server.roles[uid].info.totalTimes = 4;
        Buy(0);
        Buy(1);
        Buy(2);
        // Props 0, 1 and 2 together cost 120 − 30 = 90.
        play.WaitFor("Lbl_diamondNum: 30");
        Assert.Equal(4, DataPool.Instance.localPlayer.totalTimes);
        Use(2, "负分清零卡");
        play.WaitFor("使用成功");
        Assert.Equal(0, DataPool.Instance.localPlayer.totalTimes);
        Assert.Equal(0, play.server.roles[uid].info.totalTimes);
        // The used card leaves slot 0, so the next card moves into slot 0 and Use checks its name
        // there.
        Use(0, "双倍经验1天水1天水");
        Use(0, "经验保护1天水1天水");

        play.Click(Shop + "/CloseBtn");
        play.Click("UIRoot/MainUI/Comp_Center/Btn_MasterHand/Btn_9renju");
        // Both cards are in force when a game room is entered.
        Assert.Contains("保分", play.WaitFor("EXP*2"));
    }

    // A card used again once the last one has run out leaves the bag and counts from its use; each world login sends
    // the cards in use again: the one used here and one the server remembers from before.
    [Fact]
    public void CardsInUseCountAfterLoggingInAgain()
    {
        OpenShop(true);
        Buy(0);
        Buy(0);
        // Two of prop 0 at 20 each give 120 − 40 = 80.
        play.WaitFor("Lbl_diamondNum: 80");
        Use(0, "双倍经验1天水1天水");
        play.WaitFor(Bag(0) + "/Text_Num: X1");
        lock (play.server)
        {
            // The role record is changed under a lock on the server object; setting card 101 to 0
            // makes the server treat it as run out.
            play.server.roles[uid].used[101] = 0;
        }
        Use(0, "双倍经验1天水1天水");
        // The test polls until the count row goes away, because the second use empties the slot.
        play.Until(() => !play.Do("screen").Contains(Bag(0) + "/Text_Num: X1"));
        Assert.DoesNotContain("双倍经验1天水1天水", play.Do("screen"));
        // The client stores the use time in Unix milliseconds, so it must fall within the last
        // minute.
        Assert.InRange(BagDataManager.Instance.usedItem[101], DateTimeOffset.UtcNow.AddMinutes(-1).ToUnixTimeMilliseconds(), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        lock (play.server)
        {
            // Card 102 is marked in use only on the server, so it can come back only through the
            // login resend.
            play.server.roles[uid].used[102] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
        play.Open();
        play.WaitFor("Btn_Visitor");
        play.Click("UIRoot/SelectionPlatformUI/Btn_Visitor");
        // The name label shows that the same guest has logged in again.
        play.WaitFor("Comp_topUI/Lbl_name: 买家");
        play.Click("UIRoot/MainUI/Comp_Center/Btn_MasterHand/Btn_9renju");
        // EXP*2 comes from card 101 used here and 保分 from card 102 remembered by the server.
        Assert.Contains("保分", play.WaitFor("EXP*2"));
    }

    // The lottery opens the shop on the diamond packs before the shop has started; its tabs and close still work.
    [Fact]
    public void TheShopOpenedFromTheLotteryWorks()
    {
        play.Guest("买家");
        play.WaitFor("QianDaoUI/Ima_Guanbi");
        play.Click("UIRoot/MainUI/QianDaoUI/Ima_Guanbi");
        play.WaitFor("LotteryUI/startTen");
        play.Click("UIRoot/MainUI/LotteryUI/startTen");
        play.WaitFor("钻石不足 请充值");
        play.Click("UIRoot/Top/MessageBox/Btn_OK");
        string screen = play.WaitFor(Pack + "/Btn_Buy");
        // The prop scroll view does not exist yet when the shop opens this way.
        Assert.DoesNotContain("Scroll View prop", screen);
        play.Click(Shop + "/Btn_Lists/Btn_daoju");
        // Switching to props hides the pack rows.
        Assert.DoesNotContain(Pack, play.WaitFor(Prop(0) + "/Text_Name: 双倍经验卡"));
        play.Click(Shop + "/CloseBtn");
        Assert.DoesNotContain("BuyDiamondUI", play.Do("screen"));
    }

    [Fact]
    public void APhysicalPrizeIsClaimedOnceWithANameAMobileAndAQQ()
    {
        OpenShop(false);
        // The gain goes only to the client, so the server's bag lacks item 900 at this point.
        play.server.Execute("send " + uid + " PACKAGE_CHANGE_NOTIFY {\"changeReason\":\"FROM_BUY\",\"item\":[{\"id\":900,\"configItemId\":201,\"finalNum\":1,\"changeType\":\"GAIN\"}]}");
        play.Click(Shop + "/Btn_Lists/Btn_beibao");
        play.WaitFor(Bag(0) + "/Text_Name: 狼人杀桌游一套");
        play.Click(Bag(0));
        // Submitting the empty form must produce all three input hints.
        play.Click(Form + "/But_OK");
        string screen = play.WaitFor("请输入QQ号码");
        Assert.Contains("请输入领奖人姓名", screen);
        Assert.Contains("请输入有效手机号码", screen);
        Assert.Contains(Form + "/Prize/Input_Name: [input]", screen);

        // The client's bag holds the prize before the server's does.
        Claim("没有该道具");
        lock (play.server)
        {
            // This is the same item id and config id as the notify, added under a lock.
            play.server.roles[uid].bag.Add(new server::protocol.v2.PackageItemChangeData { id = 900, configItemId = 201, finalNum = 1 });
        }
        Claim("使用成功");
        play.Click(Bag(0));
        play.WaitFor("该物品已使用");
        // A successful claim sets hasApplyGetItem on the server's copy of the item, and clicking
        // the item again is then refused.
        Assert.True(play.server.roles[uid].bag.Find(i => i.id == 900).hasApplyGetItem == 1);
    }

    /// <summary>
    /// Fills in all three fields with valid values, submits, waits for the server's answer, then
    /// presses OK again.
    /// </summary>
    void Claim(string answer)
    {
        play.Click(Bag(0));
        play.Do("type " + Form + "/Prize/Input_Name 张三");
        play.Do("type " + Form + "/Prize/Input_Mobile 13800138000");
        play.Do("type " + Form + "/Prize/Input_QQ 12345");
        play.Click(Form + "/But_OK");
        play.WaitFor(answer);
        play.Click(Form + "/But_OK");
    }
}
