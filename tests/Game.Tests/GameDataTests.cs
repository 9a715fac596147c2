/*
 * Checks that bag data and config tables hold what the screens look up. The first test puts three
 * bag entries into BagDataManager, then reads the card count on the extra-time widget and the name
 * and time limit shown by a bag slot. The second checks that each listed job has a grab-identity
 * card named after its description. It also checks that every job but None has a job-information
 * entry at its int value whose name matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using protocol.v2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void BagItemsResolveToTheirProps()
    {
        new Host(Path.Combine(Path.GetTempPath(), "data-tests", Guid.NewGuid().ToString("N")));
        var card = new PackageItemChangeData { id = 1, configItemId = 104, finalNum = 2 };
        BagDataManager.Instance.mBagData = new List<PackageItemChangeData>
        {
            card, new PackageItemChangeData { id = 2, configItemId = 102, finalNum = 1 }, new PackageItemChangeData { id = 3, configItemId = 104, finalNum = 1 }
        };
        var timer = new GameObject("ExtraTimer");
        timer.AddComponent<Image>();
        timer.AddComponent<RoomUIExtraTimer>();
        // Two entries share config item 104, with 2 and 1 left. The widget shows their total: 2 +
        // 1 gives "X 3".
        Assert.True(RoomUIExtraTimer.isTime);
        Assert.Equal("X 3", timer.transform.Find("Ima_JiaShiKa/Text_CardCount").GetComponent<Text>().text);

        var slot = new GameObject("Item_bag").AddComponent<Item_bag>();
        slot.FindGameObj(null, new GameObject("atlas").AddComponent<AtlasCollection>(), null);
        // Index 1 is the entry for config item 102, so the slot shows that prop's name and its
        // permanent time limit.
        slot.UpdateProp(BagDataManager.Instance.mBagData[1]);
        Assert.Equal("经验保护1天水1天水", slot.transform.Find("Text_Name").GetComponent<Text>().text);
        Assert.Equal("永久有效", slot.transform.Find("Text_TimeLimit").GetComponent<Text>().text);
    }

    [Fact]
    public void TablesHoldWhatTheScreensLookUpByJob()
    {
        // QiangShenFenItem looks its card up by the job's description + "抢身份卡"; ConfirmJobUI indexes by (int)Job.
        foreach (Job job in new[] { Job.SORCERESS, Job.HUNTER, Job.SEER, Job.IDIOT, Job.WEREWOLF, Job.CIVILIAN })
        {
            Assert.Contains(ConfigManager.PropConfig.Values, p => p.type == "抢身份卡" && p.name == job.GetDescription() + "抢身份卡");
        }
        foreach (Job job in Enum.GetValues(typeof(Job)))
        {
            // None is skipped, so the information table only needs an entry at each other job's
            // int value.
            if (job != Job.None) Assert.Equal(job.GetDescription(), ConfigManager.JobInformationConfig.informations[(int)job].name);
        }
    }

}
