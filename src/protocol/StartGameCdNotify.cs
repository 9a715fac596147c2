/*
 * A protobuf-net message with a StartGameCdType and a maxCdSecond count.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class StartGameCdNotify
{
    [ProtoMember(1)] public StartGameCdType cdType;
    [ProtoMember(2)] public int maxCdSecond;
}
