/*
 * Reports a roleId together with its readyState integer.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangeReadyNotify
{
    [ProtoMember(1)] public int roleId;
    [ProtoMember(2)] public int readyState;
}
