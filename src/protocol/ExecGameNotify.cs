/*
 * Wraps a single ProcessData record under tag 1.
 */
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class ExecGameNotify
{
    [ProtoMember(1)] public ProcessData data;
}
