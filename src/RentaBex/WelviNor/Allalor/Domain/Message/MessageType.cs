/*
 * Kinds of message that players send one another during a game.
 */
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.Message
{
    [ProtoContract]
    public enum MessageType
    {
        UpdateGameState,
        END_OF_TURN,
        PickColor,
        Version,
        LoadGameNow,
        START_GAME
    }
}
