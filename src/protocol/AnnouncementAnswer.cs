/*
 * Title and content strings, both empty rather than null when not sent.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class AnnouncementAnswer
{
    [ProtoMember(1)] public string title = "";
    [ProtoMember(2)] public string content = "";
}
