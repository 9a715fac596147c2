/*
 * A protobuf-net notice of package item changes, with one change reason for the whole list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PackageChangeNotify
{
    [ProtoMember(1)] public PackageChangeReason changeReason;
    [ProtoMember(2)] public List<PackageItemChangeData> item = new List<PackageItemChangeData>();
}
