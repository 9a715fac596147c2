/*
 * Asks for a role under one name string, tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class CreateRoleRequest
{
    [ProtoMember(1)] public string name = "";
}
