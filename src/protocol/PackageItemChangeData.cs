/*
 * A protobuf-net record of one package item: its ids, final and changed counts, change type, a
 * long gotTime and an int hasApplyGetItem.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PackageItemChangeData
{
    [ProtoMember(1)] public int id;
    [ProtoMember(2)] public int configItemId;
    [ProtoMember(3)] public int finalNum;
    [ProtoMember(4)] public int changeNum;
    [ProtoMember(5)] public PackageChangeType changeType;
    [ProtoMember(6)] public long gotTime;
    [ProtoMember(7)] public int hasApplyGetItem;
}
