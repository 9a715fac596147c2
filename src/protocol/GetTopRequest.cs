/*
 * Asks for a ranking by one type integer, tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GetTopRequest
{
    [ProtoMember(1)] public int type;
}
