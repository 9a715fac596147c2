/*
 * Sends only a readyState integer, with no role id attached.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangeReadyRequest
{
    [ProtoMember(1)] public int readyState;
}
