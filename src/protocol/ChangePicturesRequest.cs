/*
 * One picture string, empty by default, sent under tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangePicturesRequest
{
    [ProtoMember(1)] public string picture = "";
}
