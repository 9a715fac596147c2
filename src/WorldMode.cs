/*
 * Runs the hall that follows login. Awake closes the loading screen and shows the main UI; Start
 * marks the state as InTheHall, sends the platform head URL when the player has no portrait, then
 * resumes what the player left: queued client macros run first, then a pending room or team is
 * rejoined. Backend handlers, attached in OnEnable and detached in OnDisable, switch to RoomMode
 * on a successful room entry, show the team UI on joining a team and log back into the world
 * server after a world logout.
 */
using uTools;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CALVADOR;

public class WorldMode : GameMode
{
    private void Awake()
    {
        LoadingUIManager.closeLoading(true);
        MainUI.ShowUI();
    }

    public override void Start()
    {
        GameMode.gameState = GameState.InTheHall;
        if (!string.IsNullOrEmpty(DataPool.Instance.platformHeadUrl) && string.IsNullOrEmpty(DataPool.Instance.localPlayer.portrait))
        {
            GameBackend.RequestChangeHeadUrl(DataPool.Instance.platformHeadUrl);
        }
        InitData();        
        DoLastTime();
    }

    IEnumerator HideLoadingDelay(float time)
    {
        yield return new WaitForSeconds(time);
        LoadingIndicator.Hide();
    }

    /// <summary>
    /// 处理用户离开大厅前状态
    /// </summary>
    private void DoLastTime()
    {        
        DoClientMacro();       
        
        // A room takes precedence over a team, and each id is cleared once requested, so the
        // rejoin happens only once; with curRoomId 5 and curTeamId 7 only room 5 is tried and the
        // team id stays set.
        if (DataPool.Instance.localPlayer.curRoomId != 0)
        {
            LoadingIndicator.Show(string.Empty);
            GameBackend.TryEnterRoom(DataPool.Instance.localPlayer.curRoomId);
            DataPool.Instance.localPlayer.curRoomId = 0;
            // Fallback that hides the indicator after 10 seconds if no enter-room answer hides it
            // first.
            StartCoroutine(HideLoadingDelay(10f));
        }
        else if (DataPool.Instance.localPlayer.curTeamId != 0)
        {
            GameBackend.TryJoinTeam(DataPool.Instance.localPlayer.curTeamId, false);
            DataPool.Instance.localPlayer.curTeamId = 0;
        }
    }

    private void DoClientMacro()
    {
        if (DataPool.Instance.needClientMacros.Count > 0)
        {
            foreach (string macro in DataPool.Instance.needClientMacros)
            {
                ClientMacro.DoMacro(macro);
            }
        }
        // Cleared after the loop so each queued macro runs only once.
        DataPool.Instance.needClientMacros.Clear();
    }

    #region 数据初始化
    private void InitData()
    {
    }
    #endregion
    #region 事件处理
    public override void OnEnable()
    {
        base.OnEnable();
        GameBackend.logoutWorldEvent += OnLogoutWorld;
        GameBackend.enterRoomAnswerEvent += OnEnterRoomAnswer;
        GameBackend.JoinTeamAnswerAction += OnJoinTeam;
        GameBackend.EnterAlgorithmNotifyAction += OnEnterAlgorithmNotify;
        GameBackend.ExitTeamAnswerAction += OnExitTeamAnswer;
        GameBackend.ExitAlgorithmNotifyAction += OnExitAlgorithmNotify;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        GameBackend.logoutWorldEvent -= OnLogoutWorld;
        GameBackend.enterRoomAnswerEvent -= OnEnterRoomAnswer;
        GameBackend.JoinTeamAnswerAction -= OnJoinTeam;
        GameBackend.EnterAlgorithmNotifyAction -= OnEnterAlgorithmNotify;
        GameBackend.ExitTeamAnswerAction -= OnExitTeamAnswer;
        GameBackend.ExitAlgorithmNotifyAction -= OnExitAlgorithmNotify;
    }

    private void OnEnterAlgorithmNotify()
    {
    }

    private void OnExitAlgorithmNotify(protocol.v2.ExitAlgorithmNotify obj)
    {
    }

    private void OnLogoutWorld()
    {
        GameBackend.networkLayer.Close();
        // Reconnects to the stored game server and requests world login only if the connection
        // succeeds.
        GameBackend.networkLayer.Connect(DataPool.Instance.GameServerInfo.serverIP, DataPool.Instance.GameServerInfo.serverPort, (bool success)=>
        {
            if (success)
                GameBackend.RequestLoginWorld();
        });
    }

    private void OnJoinTeam(protocol.v2.JoinTeamAnswer obj)
    {
        TeamUI.ShowUI();
    }

    private void OnEnterRoomAnswer(protocol.v2.EnterRoomAnswer obj)
    {
        LoadingIndicator.Hide();
        // State 0 enters the room, 1 to 3 each show a localized prompt, and any other value only
        // hides the indicator.
        if (obj.state == 0)
        {
            GameMode.ChangeGameMode<RoomMode>();
        }
        else if (obj.state == 1)
        {
            MessageBox.Prompt(L10N.Localize("房间不存在"));
        }
        else if (obj.state == 2)
        {
            MessageBox.Prompt(L10N.Localize("玩家正在游戏中"));
        }
        else if (obj.state == 3)
        {
            MessageBox.Prompt(L10N.Localize("暂未开放"));
        }
    }

    private void OnExitTeamAnswer(protocol.v2.ExitTeamAnswer obj)
    {
        if (obj.state == 0)
        {
            MainUI.ShowUI();
        }
        else
        {
            MessageBox.Prompt(L10N.Localize("退出房间失败"));
        }
    }
    #endregion
}
