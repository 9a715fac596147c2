/*
 * A protobuf-net message carrying one ServerInfo, which is null if the field is absent.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ServerNominateAnswer
{
    [ProtoMember(1)] public ServerInfo server;
}
