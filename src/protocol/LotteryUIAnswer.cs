/*
 * A protobuf-net lottery panel reply with daily free, share-reward and invite-reward counts and
 * the item list. IExtensible keeps unrecognized fields so that they round-trip.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class LotteryUIAnswer : IExtensible
{
    private IExtension __extension;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __extension, createIfMissing);

    [ProtoMember(1)] public int dailyFreeTimes;
    [ProtoMember(2)] public int shareRewardTimes;
    [ProtoMember(3)] public int inviteRewardTimes;
    [ProtoMember(4)] public List<LotteryConfigItem> configItems = new List<LotteryConfigItem>();
}
