/*
 * Reply to a picture change, holding only an integer state.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ChangePicturesAnswer
{
    [ProtoMember(1)] public int state;
}
