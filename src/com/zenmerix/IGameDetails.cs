/*
 * Read-only contract for a game: its id, the players in it and its configuration.
 */
using ProtoBuf;
using System.Collections.Generic;
using com.zenmerix.async;
namespace com.zenmerix
{
    [ProtoContract]
    public interface IGameDetails
    {
        long game_id { get; }
        List<Player> players { get; }
        GameConfiguration configuration { get; }
    }

} // namespace com.zenmerix
