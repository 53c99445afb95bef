/*
 * Game event: a player places the current tile.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;

namespace RentaBex.WelviNor.Allalor.Domain.GameState.Events
{
    /// <summary>
    /// Constructed with all five values; the empty constructor serves deserialization.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PlaceTileEvent : IEvent
    {
        public PlaceTileEvent(int playerLocalId, int playedByLocalId, int posX, int posY, int rotation)
        {
            // Owner and acting player are kept as two fields, as in the meeple events.
            PlayerLocalID = playerLocalId;
            PlayedByLocalID = playedByLocalId;
            PosX = posX;
            PosY = posY;
            Rotation = rotation;
        }

        public PlaceTileEvent()
        {
        }

        [ProtoMember(1)]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2)]
        public int PlayedByLocalID { get; set; }

        /// <summary>
        /// The proto field numbers 3 to 5 fix the order on the wire; renumbering breaks existing
        /// data.
        /// </summary>
        [ProtoMember(3)]
        public int PosX { get; set; }

        [ProtoMember(4)]
        public int PosY { get; set; }

        [ProtoMember(5)]
        public int Rotation { get; set; }
    }
}
