/*
 * A protobuf-net message with an item id and a num count.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class UsePackageItemRequest
{
    [ProtoMember(1)] public int id;
    [ProtoMember(2)] public int num;
}
