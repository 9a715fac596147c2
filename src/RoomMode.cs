/*
 * Holds the client state of a room while the player is in it, driven by backend notices attached
 * in OnEnable and detached in OnDisable. Exec-game notices set the playing flags and are forwarded
 * to execGameNotifyEvent; the end-game notice clears them. A room-info answer stores the static
 * roomID, joins the voice channel named by seq and replays the room's current game data through
 * the same exec handler, so listeners see a game already under way. An exit answer returns to
 * WorldMode.
 */
using System;
using UnityEngine;
using CALVADOR;

public class RoomMode : GameMode
{
    /// <summary>
    /// Zero until a BaiChiShenFenXianShi player notice sets it; isSelfShowBaiChi compares it with
    /// the local UID.
    /// </summary>
    public int baiChiUid;
    public bool isSelfShowBaiChi
    {
        get
        {
            return DataPool.Instance.LocalUID == baiChiUid;
        } 
    }

    public bool isPlayGameIng = false;
    public bool isEndGame = false;
    public static int roomID { get; set; }

    public override void Start()
    {
        InitData();
        RoomUI.ShowUI();
    }

    private void InitData()
    {
		GameMode.gameState = GameState.InTheRoom;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameBackend.exitRoomAnswerEvent += OnExitRoomAnswerEvent;
        GameBackend.playerExecNotifyEvent += OnPlayerExecNotifyEvent;
        GameBackend.endGameNotifyEvent += OnEndGameNotifyEvent;
        GameBackend.execGameNotifyEvent += OnExecGameNotifyEvent;
        GameBackend.getRoomInfoAnswerEvent += OnGetRoomInfoAnswerEvent;
    }


    public override void OnDisable()
    {
        base.OnDisable();
        GameBackend.exitRoomAnswerEvent -= OnExitRoomAnswerEvent;
        GameBackend.playerExecNotifyEvent -= OnPlayerExecNotifyEvent;
        GameBackend.endGameNotifyEvent -= OnEndGameNotifyEvent;
        GameBackend.execGameNotifyEvent -= OnExecGameNotifyEvent;
        GameBackend.getRoomInfoAnswerEvent -= OnGetRoomInfoAnswerEvent;
    }

    public Action<protocol.v2.ExecGameNotify> execGameNotifyEvent;

	private void OnExecGameNotifyEvent(protocol.v2.ExecGameNotify obj)
    {

        // Any process value other than None counts as a game in progress.
        if (obj.data.operProcess != (int)OperProcessType.None)
        {
            isEndGame = false;
            isPlayGameIng = true;
        }
       
        if (execGameNotifyEvent != null)
        {
            execGameNotifyEvent(obj);
        }
    }

    private void OnPlayerExecNotifyEvent(protocol.v2.PlayerExecNotify obj)
    {
        if (obj.type == (int)PlayerExecType.BaiChiShenFenXianShi)//摆尾
        {
            GameAudioPlayer.PlayTrigger();
            baiChiUid = obj.oper;
        }
    }

    private void OnEndGameNotifyEvent(protocol.v2.EndGameNotify obj)
    {
        isPlayGameIng = false;
        isEndGame = true;
    }


    public string seq
    {
        get
        {
            // For roomID 1234 this gives "Room_1234".
            return "Room_" + roomID;
        }
    }
    private void OnGetRoomInfoAnswerEvent(protocol.v2.GetRoomInfoAnswer obj)
    {
        roomID = obj.room.baseInfo.roomId;
        AMGVoice.GetInstance().AMGJoinChannel(seq);
        InitData(obj.room);
    }

    private void InitData(protocol.v2.RoomInfo roomInfo)
    {
        // Without gameInfo no game is running, so no notice is replayed and the flags stay as they
        // are.
        if (roomInfo.gameInfo != null)
        {
            var netMsg = new protocol.v2.ExecGameNotify();
            netMsg.data = roomInfo.gameInfo.processData;
            OnExecGameNotifyEvent(netMsg);
        }
    }

    private void OnExitRoomAnswerEvent(protocol.v2.ExitRoomAnswer obj)
    {
        GameMode.ChangeGameMode<WorldMode>();
		AMGVoice.GetInstance ().AMGLeaveChannel ();
    }
}
