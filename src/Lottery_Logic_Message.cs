/*
 * A lazily created shared relay: SendAnswerToLotteryUI forwards a protobuf message to the answer
 * subscribers, such as LotteryUI.HandleAnswer, and drops it when none are subscribed.
 */
using UnityEngine;
using CALVADOR;
using ProtoBuf;
using System;
public class Lottery_Logic_Message
{
    static Lottery_Logic_Message instance;
    public event System.Action<ProtoBuf.IExtensible> answer;

    public static Lottery_Logic_Message Instance
    {
        get
        {
            if(instance==null)
            {
                instance = new Lottery_Logic_Message();
            }
            return instance;
        }
    }

    public void SendAnswerToLotteryUI(ProtoBuf.IExtensible ans)
    {
        if(answer!=null)
        {
            answer(ans);
        }
    }
}
