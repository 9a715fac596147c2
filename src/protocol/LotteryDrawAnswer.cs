/*
 * A protobuf-net draw reply with an error code, the nested UI state, the reward list and the times
 * count. Through IExtensible it keeps fields it does not recognize, so they are written back out.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LotteryDrawAnswer : IExtensible
{
    private IExtension __extension;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __extension, createIfMissing);

    [ProtoMember(1)] public LotteryDrawAnswerErrorCode errorCode;
    [ProtoMember(2)] public LotteryUIAnswer uiAnswer;
    [ProtoMember(3)] public List<LotteryConfigItem> rewards = new List<LotteryConfigItem>();
    [ProtoMember(4)] public int times;
}
