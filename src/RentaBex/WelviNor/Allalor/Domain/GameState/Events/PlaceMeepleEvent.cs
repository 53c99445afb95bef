/*
 * Game event: a player places a meeple on the current tile.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    /// <summary>
    /// Both constructors exist for protobuf: the empty one for deserialization, the other for
    /// building an event.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PlaceMeepleEvent : IEvent
    {
        public PlaceMeepleEvent(int playerLocalId, int playedByLocalId, float x, float y, int meepleType)
        {
            PlayerLocalID = playerLocalId;
            // The player the meeple belongs to and the player who played it are stored separately
            // and may differ.
            PlayedByLocalID = playedByLocalId;
            X = x;
            Y = y;
            MeepleType = meepleType;
        }

        public PlaceMeepleEvent()
        {
        }

        [ProtoMember(1)]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2)]
        public int PlayedByLocalID { get; set; }

        /// <summary>
        /// X and Y are floats here, unlike the integer positions of PlaceTileEvent.
        /// </summary>
        [ProtoMember(3)]
        public float X { get; set; }

        [ProtoMember(4)]
        public float Y { get; set; }

        [ProtoMember(5)]
        public int MeepleType { get; set; }
    }
}
