/*
 * A protobuf-net message with no fields, so it serializes to zero bytes.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ShareInviteCodeRequest
{
}
