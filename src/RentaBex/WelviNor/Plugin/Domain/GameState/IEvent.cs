/*
 * Contract for a game event, exposing the local id of its player.
 */
using RentaBex.WelviNor.Plugin.Domain.Players;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.GameState
{
    [ProtoContract]
    public interface IEvent
    {
        int PlayerLocalID { get; }
    }
}
