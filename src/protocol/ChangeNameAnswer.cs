/*
 * Integer state plus a name string that defaults to empty.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangeNameAnswer
{
    [ProtoMember(1)] public int state;
    [ProtoMember(2)] public string name = "";
}
