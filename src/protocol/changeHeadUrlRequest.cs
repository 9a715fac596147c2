/*
 * A protobuf-net message carrying one head string, empty by default.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class changeHeadUrlRequest
{
    [ProtoMember(1)] public string head = "";
}
