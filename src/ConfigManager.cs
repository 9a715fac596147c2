/*
 * Turns JSON text assets into static lookup tables. Each public property checks its private field,
 * and on the first read it parses the file through Load, copies the listed fields of every row
 * into a data object and stores the result. Later reads return that same object. The four
 * dictionaries are keyed by a numeric field of each row, while the guide and job tables keep their
 * rows in file order.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 配置表: each table is read from its JSON file in Resources/Config when first used.
/// </summary>
public static class ConfigManager
{
    /// <summary>
    /// A field left null means its table has not been built yet. Once it is set, its property
    /// returns it without touching Resources again.
    /// </summary>
    private static Dictionary<int, Prop_data> propConfig;
    private static Dictionary<int, RechargeItem_data> rechargeConfig;
    private static Dictionary<int, QianDao_data> qianDaoConfig;
    private static Dictionary<int, LevelConfig.LevelItem> levelConfig;
    private static NewGuideConfig newGuideConfig;
    private static JobInformationConfig jobInformationConfig;

    public static Dictionary<int, Prop_data> PropConfig
    {
        get
        {
            if (propConfig == null)
            {
                propConfig = new Dictionary<int, Prop_data>();
                foreach (JSONNode n in Load("PropConfig").Childs)
                {
                    // Keyed by the row's id, which is also copied into the Prop_data; two rows
                    // with the same id make Dictionary.Add throw ArgumentException.
                    propConfig.Add(n["id"].AsInt, new Prop_data
                    {
                        id = n["id"].AsInt, indexNo = n["indexNo"].AsInt, type = n["type"], name = n["name"], iconName = n["iconName"],
                        introduce = n["introduce"], descript = n["descript"], price = n["price"].AsInt, CdTime = n["CdTime"].AsInt,
                        showItem = n["showItem"].AsInt, bagUse = n["bagUse"].AsInt, expireTime = n["expireTime"].AsInt
                    });
                }
            }
            return propConfig;
        }
    }

    public static Dictionary<int, RechargeItem_data> RechargeConfig
    {
        get
        {
            if (rechargeConfig == null)
            {
                rechargeConfig = new Dictionary<int, RechargeItem_data>();
                foreach (JSONNode n in Load("RechargeConfig").Childs)
                {
                    // This follows the same id-keyed pattern: only the five listed keys are
                    // copied, and any other key in a row is ignored.
                    rechargeConfig.Add(n["id"].AsInt, new RechargeItem_data
                    {
                        id = n["id"].AsInt, iconName = n["iconName"], jewelNum = n["jewelNum"].AsInt,
                        firstExcharge = n["firstExcharge"].AsInt, rmb = n["rmb"].AsInt
                    });
                }
            }
            return rechargeConfig;
        }
    }

    public static Dictionary<int, QianDao_data> QianDaoConfig
    {
        get
        {
            if (qianDaoConfig == null)
            {
                qianDaoConfig = new Dictionary<int, QianDao_data>();
                foreach (JSONNode n in Load("QianDaoConfig").Childs)
                {
                    qianDaoConfig.Add(n["id"].AsInt, new QianDao_data { id = n["id"].AsInt, ItemCount = n["ItemCount"].AsInt });
                }
            }
            return qianDaoConfig;
        }
    }

    public static Dictionary<int, LevelConfig.LevelItem> LevelConfig
    {
        get
        {
            if (levelConfig == null)
            {
                levelConfig = new Dictionary<int, LevelConfig.LevelItem>();
                foreach (JSONNode n in Load("LevelConfig").Childs)
                {
                    // Keyed by the level number, not an id; each entry keeps only its minExp and
                    // maxExp bounds.
                    levelConfig.Add(n["level"].AsInt, new LevelConfig.LevelItem { minExp = n["minExp"].AsInt, maxExp = n["maxExp"].AsInt });
                }
            }
            return levelConfig;
        }
    }

    public static NewGuideConfig NewGuideConfig
    {
        get
        {
            if (newGuideConfig == null)
            {
                JSONNode root = Load("NewGuideConfig");
                // This file is one JSON object rather than an array: it holds two texts at the
                // root plus a RoleIntroductions array, whose items are appended in file order.
                newGuideConfig = new NewGuideConfig { victoryOrDefeatContent = root["victoryOrDefeatContent"], gamePlay = root["gamePlay"] };
                foreach (JSONNode n in root["RoleIntroductions"].Childs)
                {
                    newGuideConfig.RoleIntroductions.Add(new NewGuideConfig.RoleIntroductionItem { CardImage = n["CardImage"], Content = n["Content"], CardName = n["CardName"] });
                }
            }
            return newGuideConfig;
        }
    }

    public static JobInformationConfig JobInformationConfig
    {
        get
        {
            if (jobInformationConfig == null)
            {
                jobInformationConfig = new JobInformationConfig();
                // Only the root's informations array is read, and its elements are appended in
                // file order, which is the order the list keeps.
                foreach (JSONNode n in Load("JobInformationConfig")["informations"].Childs)
                {
                    jobInformationConfig.informations.Add(new JobInformationConfig.JoboInfor { res = n["res"], name = n["name"], target = n["target"], skill = n["skill"] });
                }
            }
            return jobInformationConfig;
        }
    }

    private static JSONNode Load(string name)
    {
        // The path is under a Resources folder, e.g. Load("LevelConfig") loads Config/LevelConfig;
        // when no such asset exists, Resources.Load returns null and reading .text throws
        // NullReferenceException.
        return JSON.Parse(Resources.Load<TextAsset>("Config/" + name).text);
    }
}
