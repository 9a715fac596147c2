/*
 * A protobuf-net message holding a list of ServerInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ServerListAnswer
{
    [ProtoMember(1)] public List<ServerInfo> serverList = new List<ServerInfo>();
}
