/*
 * Carries a type number and a countdown integer, tags 1 and 2.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangeProcessTimeNofify
{
    [ProtoMember(1)] public int type;
    [ProtoMember(2)] public int countdown;
}
