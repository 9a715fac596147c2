/*
 * A protobuf-net reply with one int state. IExtensible keeps the fields it does not recognize, so
 * they are written back out.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ShareInviteCodeAnswer : IExtensible
{
    private IExtension __extension;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __extension, createIfMissing);

    [ProtoMember(1)] public int state;
}
