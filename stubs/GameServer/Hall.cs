// Stands in for the game's world server: the hall's daily jobs (announcement, check-in, lottery, share, CD keys).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using protocol.v2;

public partial class GameServer
{
    /// <summary>
    /// Diamonds a draw costs once the free draws are used ("再抽1次5钻").
    /// </summary>
    const int DrawPrice = 5;
    readonly JsonElement[] props = Config("Assets/Resources/Config/PropConfig.json");
    readonly JsonElement[] checkInDays = Config("Assets/Resources/Config/QianDaoConfig.json");
    readonly JsonElement[] cdkeys = Config("stubs/GameServer/cdkeys.json");
    readonly HashSet<string> usedKeys = new HashSet<string>();

    static JsonElement[] Config(string path)
    {
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(Root, path))).RootElement.EnumerateArray().ToArray();
    }

    static int Int(JsonElement row, string name)
    {
        return row.GetProperty(name).GetInt32();
    }

    static string Str(JsonElement row, string name)
    {
        return row.GetProperty(name).GetString();
    }

    void InitHall()
    {
        On<AnnouncementRequest>(CommandID.ANNOUNCEMENT_REQUEST, (s, r) =>
        {
            JsonElement notice = JsonDocument.Parse(File.ReadAllText(Path.Combine(Root, "stubs/GameServer/announcement.json"))).RootElement;
            Send(s, CommandID.ANNOUNCEMENT_ANSWER, new AnnouncementAnswer { title = Str(notice, "title"), content = Str(notice, "content") });
        });
        On<CurrCheckInInfoRequest>(CommandID.CURR_CHECK_IN_INFO_REQUEST, (s, r) => Send(s, CommandID.CURR_CHECK_IN_INFO_ANSWER,
            new CurrCheckInInfoAnswer { gotReward = s.role.checkInDay == DateTime.Today, day = CheckInSlot(s.role) + 1 }));
        On<CheckInRequest>(CommandID.CHECK_IN_REQUEST, CheckIn);
        On<LotteryUIRequest>(CommandID.LOTTERY_UI_REQUEST, (s, r) => Send(s, CommandID.LOTTERY_UI_ANSWER, Wheel(s.role)));
        On<LotteryDrawRequest>(CommandID.LOTTERY_DRAW_REQUEST, Draw);
        // One shared invite a day earns a free draw.
        On<ShareInviteCodeRequest>(CommandID.LOTTERY_SHARE_REQUEST, (s, r) =>
        {
            ShareInviteCodeAnswer answer = new ShareInviteCodeAnswer { state = s.role.shareDay == DateTime.Today ? 1 : 0 };
            if (answer.state == 0)
            {
                s.role.shareDay = DateTime.Today;
                s.role.shareDraws++;
            }
            Send(s, CommandID.LOTTERY_SHARE_ANSWER, answer);
        });
        On<ExchangeRequest>(CommandID.EXCHANGE_REQUEST, Exchange);
    }

    /// <summary>
    /// The check-in days run in the config's order, one a day, and start again after the last.
    /// </summary>
    int CheckInSlot(Role role)
    {
        return (role.checkInDay == DateTime.Today ? role.checkIns - 1 : role.checkIns) % checkInDays.Length;
    }

    void CheckIn(Session s, CheckInRequest r)
    {
        CheckInAnswer answer = new CheckInAnswer();
        if (s.role.checkInDay != DateTime.Today)
        {
            answer.gold = Int(checkInDays[CheckInSlot(s.role)], "ItemCount");
            answer.succ = true;
            s.role.checkIns++;
            s.role.checkInDay = DateTime.Today;
            AddMoney(s.role, answer.gold);
        }
        Send(s, CommandID.CHECK_IN_ANSWER, answer);
    }

    /// <summary>
    /// The wheel holds the first twelve props of the prop config (LotteryUI has twelve slots); one free draw a day.
    /// </summary>
    LotteryUIAnswer Wheel(Role role)
    {
        LotteryUIAnswer answer = new LotteryUIAnswer { dailyFreeTimes = role.freeDrawDay == DateTime.Today ? 0 : 1, shareRewardTimes = role.shareDraws };
        answer.configItems.AddRange(props.OrderBy(p => Int(p, "indexNo")).Take(12).Select(p => new LotteryConfigItem { itemId = Int(p, "id") }));
        return answer;
    }

    void Draw(Session s, LotteryDrawRequest r)
    {
        Role role = s.role;
        LotteryUIAnswer wheel = Wheel(role);
        int times = r.times == 10 ? 10 : 1;
        int free = Math.Min(times, wheel.dailyFreeTimes + wheel.shareRewardTimes);
        LotteryDrawAnswer answer = new LotteryDrawAnswer { times = times, errorCode = LotteryDrawAnswerErrorCode.LOTTERY_DRAW_EC_NO_RES };
        int cost = (times - free) * DrawPrice;
        if (cost <= role.info.money)
        {
            if (free > 0 && wheel.dailyFreeTimes > 0)
            {
                role.freeDrawDay = DateTime.Today;
                free--;
            }
            role.shareDraws -= free;
            if (cost > 0)
            {
                AddMoney(role, -cost);
            }
            for (int i = 0; i < times; i++)
            {
                LotteryConfigItem reward = wheel.configItems[random.Next(wheel.configItems.Count)];
                JsonElement prop = Prop(reward.itemId);
                // Diamond prizes go straight to the account, by the amount their name carries ("10钻石").
                if (Str(prop, "type") == "钻石")
                {
                    AddMoney(role, int.Parse(Regex.Match(Str(prop, "name"), @"\d+").Value));
                }
                else
                {
                    Gain(role, reward.itemId, 1);
                }
                answer.rewards.Add(reward);
            }
            answer.errorCode = LotteryDrawAnswerErrorCode._SUCCESS;
            answer.uiAnswer = Wheel(role);
        }
        Send(s, CommandID.LOTTERY_DRAW_ANSWER, answer);
    }

    /// <summary>
    /// A CD key of cdkeys.json is good once, before its expiry date, and once per batch for a role.
    /// </summary>
    void Exchange(Session s, ExchangeRequest r)
    {
        JsonElement key = cdkeys.FirstOrDefault(k => Str(k, "code") == r.code);
        ExchangeAnswer answer = new ExchangeAnswer { errorCode = ExchangeErrorCode.InvalidCode };
        if (key.ValueKind != JsonValueKind.Undefined)
        {
            if (DateTime.Parse(Str(key, "expires"), CultureInfo.InvariantCulture) < DateTime.Today)
            {
                answer.errorCode = ExchangeErrorCode.ProductionDate;
            }
            else if (usedKeys.Contains(r.code))
            {
                answer.errorCode = ExchangeErrorCode.BeExchanged;
            }
            else if (s.role.batches.Contains(Str(key, "batch")))
            {
                answer.errorCode = ExchangeErrorCode.Reuse;
            }
            else
            {
                usedKeys.Add(r.code);
                s.role.batches.Add(Str(key, "batch"));
                answer.gold = Int(key, "gold");
                answer.errorCode = ExchangeErrorCode.SUCCEES;
                AddMoney(s.role, answer.gold);
            }
        }
        Send(s, CommandID.EXCHANGE_ANSWER, answer);
    }
}
