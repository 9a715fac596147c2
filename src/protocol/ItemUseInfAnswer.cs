/*
 * List of ItemUseInf entries, empty rather than null when none arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ItemUseInfAnswer
{
    [ProtoMember(1)] public List<ItemUseInf> itemUseInf = new List<ItemUseInf>();
}
