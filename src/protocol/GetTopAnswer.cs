/*
 * Carries a type integer, as GetTopRequest does, and a RankItem list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class GetTopAnswer
{
    [ProtoMember(1)] public int type;
    [ProtoMember(2)] public List<RankItem> rankItems = new List<RankItem>();
}
