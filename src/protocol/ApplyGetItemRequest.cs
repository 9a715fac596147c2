/*
 * Sends a packId with name, telNo and address strings, each defaulting to empty.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ApplyGetItemRequest
{
    [ProtoMember(1)] public int packId;
    [ProtoMember(2)] public string name = "";
    [ProtoMember(3)] public string telNo = "";
    [ProtoMember(4)] public string address = "";
}
