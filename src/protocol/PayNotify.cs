/*
 * A protobuf-net message carrying a single int, gotDiamond.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PayNotify
{
    [ProtoMember(1)] public int gotDiamond;
}
