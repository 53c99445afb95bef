/*
 * Game event: a player picks a colour.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    /// <summary>
    /// Serialized with protobuf; the empty constructor is what deserialization uses.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PickedColorEvent : IEvent
    {
        public PickedColorEvent(int playerLocalId, int color)
        {
            PlayerLocalID = playerLocalId;
            Color = color;
        }

        public PickedColorEvent()
        {
        }

        [ProtoMember(1)]
        public int PlayerLocalID { get; set; }

        /// <summary>
        /// The colour is a plain int; this class gives its values no meaning.
        /// </summary>
        [ProtoMember(2)]
        public int Color { get; set; }
    }
}
