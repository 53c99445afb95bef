/*
 * Message sent to the other players of a game: its kind and the game state it carries.
 */
using System;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.Message
{
    [Serializable]
    [ProtoContract]
    public class Message : IMessage
    {
        public Message(GameStateBase gameState, MessageType messageType)
        {
            GameState = gameState;
            MessageType = messageType;
        }

        public Message()
        {
        }

        [ProtoMember(1)]
        public GameStateBase GameState { get; set; }

        [ProtoMember(2)]
        public MessageType MessageType { get; set; }
    }
}
