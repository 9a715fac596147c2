/*
 * Integer key and value pair, used as map entries by sitMap, jobs and sitState.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class IntIntME
{
    [ProtoMember(1)] public int key;
    [ProtoMember(2)] public int value;
}
