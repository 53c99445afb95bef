/*
 * Game event: a player takes a meeple back from a tile.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    /// <summary>
    /// Protobuf contract; the empty constructor lets the deserializer fill the properties one at a
    /// time.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class TakeBackMeepleEvent : IEvent
    {
        public TakeBackMeepleEvent(int playerLocalId, int playedByLocalId, int tileKey, int meepleType)
        {
            PlayerLocalID = playerLocalId;
            PlayedByLocalID = playedByLocalId;
            // The meeple is found by the key of its tile rather than by coordinates, unlike
            // PlaceMeepleEvent.
            TileKey = tileKey;
            MeepleType = meepleType;
        }

        public TakeBackMeepleEvent()
        {
        }

        [ProtoMember(1)]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2)]
        public int PlayedByLocalID { get; set; }

        [ProtoMember(3)]
        public int TileKey { get; set; }

        /// <summary>
        /// MeepleType is an int, as in PlaceMeepleEvent.
        /// </summary>
        [ProtoMember(4)]
        public int MeepleType { get; set; }
    }
}
