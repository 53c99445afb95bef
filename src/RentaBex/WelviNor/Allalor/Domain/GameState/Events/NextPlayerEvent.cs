/*
 * Game event: the turn passes to a player.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    /// <summary>
    /// The parameterless constructor below lets the protobuf deserializer create the object before
    /// setting its properties.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class NextPlayerEvent : IEvent
    {
        public NextPlayerEvent(int playerLocalId, int lastPlayerPlayedByLocalId)
        {
            PlayerLocalID = playerLocalId;
            LastPlayerPlayedByLocalID = lastPlayerPlayedByLocalId;
        }

        public NextPlayerEvent()
        {
        }

        /// <summary>
        /// Field numbers 1 and 2 identify the values in serialized data; changing them stops older
        /// data from being read correctly.
        /// </summary>
        [ProtoMember(1)]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2)]
        public int LastPlayerPlayedByLocalID { get; set; }
    }
}
