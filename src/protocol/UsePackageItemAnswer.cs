/*
 * A protobuf-net reply carrying one int state field.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class UsePackageItemAnswer
{
    [ProtoMember(1)] public int state;
}
