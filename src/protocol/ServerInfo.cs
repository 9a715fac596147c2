/*
 * A protobuf-net server entry: its id, name and IP as strings, and an int port.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ServerInfo
{
    [ProtoMember(1)] public string serverId = "";
    [ProtoMember(2)] public string serverName = "";
    [ProtoMember(3)] public string serverIP = "";
    [ProtoMember(4)] public int serverPort;
}
