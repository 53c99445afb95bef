/*
 * Seat contract exposing the seated VelsaVikPlayer and its local id.
 */
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    [ProtoContract]
    public interface IPlayerSeat
    {
        Player VelsaVikPlayer { get; }
        int LocalId { get; }
    }
}
