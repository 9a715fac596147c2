/*
 * Alert message holding an AlertType id and an ext string that defaults to empty.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class AlertNotify
{
    [ProtoMember(1)] public AlertType alertId;
    [ProtoMember(2)] public string ext = "";
}
