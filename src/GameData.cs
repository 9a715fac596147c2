/*
 * Maps Job and DeadReason values to sprite name strings, filling each table on its first lookup.
 * An unmapped value yields null.
 */
using System.Collections.Generic;
using UnityEngine;


public class GameData {

    private Dictionary<Job, string> JobSpriteList;
    private static GameData mInstance = null;
    private Dictionary<DeadReason, string> DeadReasonSpriteList;

    public static GameData Instance
    {
        get
        { 
            if (mInstance == null)
            {
                mInstance = new GameData();
            }
            return mInstance;
        }
    }

    public string GetJobSprite(Job job)
    {

        if (JobSpriteList == null)
        {
            JobSpriteList = new Dictionary<Job,string>();
            AddJobNameToList();
        }

        if (JobSpriteList.ContainsKey(job) == true)
        {
                 return JobSpriteList[job];    
        }
        return null;
    }

    public string GetSmallJobSprite(Job job)
    {
        // Concatenating null yields just the prefix, so an unmapped job returns the bare prefix
        // rather than null.
        return "xiao"+GetJobSprite(job);
    }

    public string GetDeadReasonSprite(DeadReason deadReason)
    {
        if (DeadReasonSpriteList == null)
        {
            DeadReasonSpriteList = new Dictionary<DeadReason, string>();
            AddDeadReasonNameToList();
        }

        if (DeadReasonSpriteList.ContainsKey(deadReason) == true)
        {
            return DeadReasonSpriteList[deadReason];
        }
        return null;
    }

    void Start()
    {
        AddJobNameToList();
        AddDeadReasonNameToList();
    }

    void Update()
    {

    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run once on a freshly created
    /// dictionary. SelfKill reuses the knife sprite.
    /// </summary>
    void AddDeadReasonNameToList()
    {
        DeadReasonSpriteList.Add(DeadReason.Gun, "gun");
        DeadReasonSpriteList.Add(DeadReason.Knife, "knife");
        DeadReasonSpriteList.Add(DeadReason.Poison, "poison");
        DeadReasonSpriteList.Add(DeadReason.Ticket, "ticket");
        DeadReasonSpriteList.Add(DeadReason.SelfKill,"knife");
    }

    /// <summary>
    /// Follows the same once-only rule, and Job.None also gets an entry.
    /// </summary>
    void AddJobNameToList()
    {
        JobSpriteList.Add(Job.CIVILIAN, "pingMing");
        JobSpriteList.Add(Job.GUARD, "shouWei");
        JobSpriteList.Add(Job.CUPID, "qiuBiTe");
        JobSpriteList.Add(Job.HUNTER, "lieRen");
        JobSpriteList.Add(Job.HYBRID, "hunXeiEr");
        JobSpriteList.Add(Job.IDIOT,"baiCi");
        JobSpriteList.Add(Job.SEER, "yuYanJia");
        JobSpriteList.Add(Job.SORCERESS, "nvWu");
        JobSpriteList.Add(Job.THIEF, "daoZei");
        JobSpriteList.Add(Job.WEREWOLF, "langRen");
        JobSpriteList.Add(Job.None, "WenHao");
        JobSpriteList.Add(Job.GOOD, "Shen");
        JobSpriteList.Add(Job.GOODMAND, "haoRen");
    }
}
