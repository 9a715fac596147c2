/*
 * Room-creation reply holding only an integer state code.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CreateRoomAnswer
{
    [ProtoMember(1)] public int state;
}
