/*
 * Marker contract for a message that players send one another during a game.
 */
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Message
{
    [ProtoContract]
    public interface IMessage
    {
    }
}
