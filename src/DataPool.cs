/*
 * Holds session-wide client state in a lazily created singleton: server and login times, account
 * and platform fields, the local player, friend and rank lists, and string-keyed variable tables.
 * Team keeps the current team's members in seat order. It rebuilds its list from uid lists and
 * reads the local player from DataPool each time. InitData copies saved settings from PlayerPrefs
 * into SettingManager and marks login done. Clear drops the singleton, so the next Instance access
 * starts from defaults.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using protocol.v2;
using SimpleJSON;
using System.Linq;
using CALVADOR;

public class DataPool
{
    public ServerInfo GameServerInfo;

    public DateTime loginServerTime;

    /// <summary>
    /// ServerTimeUtc subtracts this from DateTime.UtcNow, so it must be stored as UTC.
    /// </summary>
    public DateTime loginLocalTime;

    public bool isPlayerJustCreate;

    public Team team;

    public string platformNickName;

    public string PlatformType = string.Empty;

    public bool PlatLogOut;

    public bool mIsMainRequestLottery; 

    //快速链接用
    public string WXLoginOpenId = string.Empty;
    public string QQLoginOpenId = string.Empty;

    private static DataPool mInstance = null;
    public static DataPool Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new DataPool();
            }
            return mInstance;
        }
    }

    public LocalPlayerInfo localPlayer
    {
        get;
        set;
    }

    public CreateTeamType PlayerMode
    {
        get; 
        set;
    }

    /// <summary>
    /// Returns 6, 9 or 12 for the three team types and 0 for any other PlayerMode.
    /// </summary>
    public int GetModePlayerCnt()
    {
        int result = 0;
        switch (PlayerMode)
        {
            case CreateTeamType.PRIMARY:
                result = 6;
                break;
            case CreateTeamType.MIDDLE:
                result = 9;
                break;
            case CreateTeamType.HIGH:
                result = 12;
                break;
            default:
                break;
        }
        return result;
    }

    public int LocalUID
    {
        // Requires localPlayer to be set first, otherwise this throws.
        get { return localPlayer.uid; }
    }

    public int CheriffUID
    {
        get;
        set;
    }

    public string RegisterName
    {
        get; set;
    }

    public string RegisterPW
    {
        get; set;
    }

    public string ChannelName
    {
        get; set;
    }
    /// <summary>
    /// 假ios版本
    /// </summary>
    public bool isIosCheck
    {
        get; set;
    }

    public bool isGuidance
    {
        get;
        set;
    }

    public string ApplePayTabID
    {
        get;
        set;
    }

    public string ApplePayOrderID
    {
        get;
        set;
    }

    public AnnouncementAnswer Notice
    {
        get;
        set;
    }

    public List<FriendData> applyFriendList = new List<FriendData>();
    public List<FriendData> friendList = new List<FriendData>();
    public List<FriendData> receiveInviteList = new List<FriendData>();

    public Dictionary<RankeType, List<RankItem>> rankItems = new Dictionary<RankeType, List<RankItem>>();

    public JSONNode clientSetting
    {
        get;
        set;
    }

    public string Username
    {
        get;
        set;
    }

    public string Password
    {
        get;
        set;
    }

    public string gameUser
    {
        get;
        set;
    }

    public string Session
    {
        get;
        set;
    }

    public bool IsTestUser
    {
        get;
        set;
    }

    /// <summary>
    /// 服务器列表
    /// </summary>
    /// <value>The server list.</value>
    public List<ServerInfo> ServerList
    {
        get;
        set;
    }

    public string LocalVer
    {
        get;
        set;
    }

    public Dictionary<int, int> Inform = new Dictionary<int, int>();

    public List<string> needClientMacros = new List<string>();

    public float heartBeatTime
    {
        get;
        set;
    }

    public bool isPlayerLoginSuccess
    {
        get;
        set;
    }

    public bool isLoginOK
    {
        get;
        set;
    }

    public List<Item> myItems
    {
        get;
        set;
    }

    public string platformHeadUrl = string.Empty;

    public int platformSex = 1;

    public SortedDictionary<int, UserPhoto> myPhotos = new SortedDictionary<int, UserPhoto>();

    /// <summary>
    /// Adds the local time elapsed since login to the server time recorded at login. Example:
    /// server 12:00:00 and local 11:59:50 at login, local 12:00:20 now, gives 12:00:30.
    /// </summary>
    public DateTime ServerTimeUtc
    {
        get
        {
            var span = DateTime.UtcNow.Subtract(this.loginLocalTime);

            return this.loginServerTime.Add(span);
        }
    }

    /// <summary>
    /// 设置自己的道具
    /// </summary>
    /// <value>My prop.</value>
    public List<Prop_data> SetProp
    {
        get; set;
    }

    /// <summary>
    /// The dictionaries are readonly and exposed only through getters, so callers can change their
    /// entries but cannot replace them.
    /// </summary>
    private readonly Dictionary<string, bool> boolVars = new Dictionary<string, bool>();
    private readonly Dictionary<string, int> intVars = new Dictionary<string, int>();
    private readonly Dictionary<string, string> strVars = new Dictionary<string, string>();

    public Dictionary<string, bool> BoolVars
    {
        get
        {
            return this.boolVars;
        }
    }

    public Dictionary<string, int> IntVars
    {
        get
        {
            return this.intVars;
        }
    }

    public Dictionary<string, string> StrVars
    {
        get
        {
            return this.strVars;
        }
    }

    /// <summary>
    /// A missing entry is a no-op, and only the first equal entry is removed.
    /// </summary>
    public void TryRemoveApplyFriend(FriendData data)
    {
        if (this.applyFriendList.Contains(data))
        {
            this.applyFriendList.Remove(data);
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void Clear()
    {
        // Objects already holding the old DataPool keep using it, while the next Instance call
        // builds a fresh one.
        mInstance = null;
    }

    public bool IsSelf(int uid)
    {
        if(uid == LocalUID)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否是好友
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public bool IsMyFriend(int uid)
    {
        var friend = friendList.Find((it) => { return it.uid == uid; });

        return friend != null;
    }

    public void ResetData()
    {
        CheriffUID = -1; 
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install gets music, guidance and
    /// operation sounds on and identity hiding off. A stored 0 means on for the first three keys
    /// but off for HideID.
    /// </summary>
    public void InitData()
    {
        isLoginOK = true;
        
         if (PlayerPrefs.GetInt("BGSoundOnOff") == 0)
         {
             SettingManager.IsOnGameMusic = true;
         }
         else
         {
             SettingManager.IsOnGameMusic = false;
         }
        if (PlayerPrefs.GetInt("isGuidanceOnOff") == 0)
        {
            isGuidance = true;
        }
        else
        {
            isGuidance = false;
        }
        

        if (PlayerPrefs.GetInt("SoundOnOff") == 0)
        {
            SettingManager.IsOnOperationAudio = true;
        }
        else
        {
            SettingManager.IsOnOperationAudio = false;
        }

        if (PlayerPrefs.GetInt("HideID") == 0)
        {
            SettingManager.IsHideIdentity = false;
        }
        else
        {
            SettingManager.IsHideIdentity = true;
        }


    }
}



/// <summary>
/// Members are kept in the order of the uid lists the server sends. The first member counts as
/// owner, and an empty team has none.
/// </summary>
public class Team
{

    public Team()
    {

    }

    public Team(int teamId, List<int> sits, List<SynopsisPlayerInfo> list)
    {
        InitTeam(teamId, sits, list);
    }

    public List<SynopsisPlayerInfo> teamList = new List<SynopsisPlayerInfo>();

    private int teamId = 0;
    public int TeamId
    {
        get{

            return teamId;
        }
    }

    public bool isOwner {
        get
        {
            if(teamList.Count == 0)
            {
                return false;
            }
            return teamList.First().uid == DataPool.Instance.localPlayer.uid;
        }
    }

    /// <summary>
    /// Leaves a one-member team built from a new copy of the local player's level, name, portrait
    /// and uid.
    /// </summary>
    public void CreateTeam(int teamId)
    {
        teamList.Clear();
        this.teamId = teamId;
        SynopsisPlayerInfo player = new SynopsisPlayerInfo();
        player.level = DataPool.Instance.localPlayer.level;
        player.name = DataPool.Instance.localPlayer.name;
        player.portrait = DataPool.Instance.localPlayer.portrait;
        player.uid = DataPool.Instance.localPlayer.uid;
        teamList.Add(player);
    }

    /// <summary>
    /// Rebuilds the list in sits order, keeping only existing members. Example: members A, B, C
    /// with sits C, A gives C, A, and a uid with no member is skipped.
    /// </summary>
    public void PersonExitTeam(List<int> sits)
    {
        var list = new List<SynopsisPlayerInfo>();
        foreach (var uid in sits)
        {
            var old = this.teamList.Find((it)=> {
                return it.uid == uid;
            });
            if(old != null)
            {
                list.Add(old);
            }
        }
        this.teamList = list;
    }

    /// <summary>
    /// Appends the new player, then rebuilds in sits order. A player whose uid is not in sits is
    /// dropped again. If that uid is already a member, Find returns the existing entry first and
    /// the new object is discarded.
    /// </summary>
    public void PersonJoinTeam(List<int> sits, SynopsisPlayerInfo playerInfo)
    {
        var list = new List<SynopsisPlayerInfo>();
        this.teamList.Add(playerInfo);
        foreach (var uid in sits)
        {
            var old = this.teamList.Find((it) => {
                return it.uid == uid;
            });
            if (old != null)
            {
                list.Add(old);
            }
        }
        this.teamList = list;
    }

    /// <summary>
    /// Takes other members from list, or from the current members when list is null. The local
    /// player is always rebuilt from localPlayer, and uids found in neither are left out.
    /// </summary>
    public void InitTeam(int teamId, List<int> sits, List<SynopsisPlayerInfo> list = null)
    {
        List<SynopsisPlayerInfo> old = list;

        if (old == null)
            old = this.teamList;

        this.teamList = new List<SynopsisPlayerInfo>();
        this.teamId = teamId;

        foreach(var uid in sits)
        {
            if(DataPool.Instance.localPlayer.uid == uid)
            {
                SynopsisPlayerInfo player = new SynopsisPlayerInfo();
                player.level = DataPool.Instance.localPlayer.level;
                player.name = DataPool.Instance.localPlayer.name;
                player.portrait = DataPool.Instance.localPlayer.portrait;
                player.uid = DataPool.Instance.localPlayer.uid;
                teamList.Add(player);
            }
            else
            {
                var itemOld = old.Find((it)=> {
                    return it.uid == uid;
                });
                if (itemOld != null)
                {
                    this.teamList.Add(itemOld);
                }
            }
        }
    }

}
