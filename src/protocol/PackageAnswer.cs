/*
 * A protobuf-net message holding a list of package item change records.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class PackageAnswer
{
    [ProtoMember(1)] public List<PackageItemChangeData> pkg = new List<PackageItemChangeData>();
}
