/*
 * End-of-game data: a win integer, a list of GamePlayer entries, and winPlayers as a plain integer
 * list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol.v2;

[ProtoContract]
public class EndGameNotify
{
    [ProtoMember(1)] public int win;
    [ProtoMember(2)] public List<GamePlayer> players = new List<GamePlayer>();
    [ProtoMember(3)] public List<int> winPlayers = new List<int>();
}
