/*
 * Serializable seat for a player on another device, with its online flag.
 */
using System;
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    /// <summary>
    /// The ProtoMember numbers 1 to 4 are the wire fields of a seat, so each number must stay with
    /// its property.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class DistantPlayerSeat : IPlayerSeat
    {
        /// <summary>
        /// LocalId and Name are copies taken here, so they don't follow later changes to the
        /// player; a null player throws.
        /// </summary>
        public DistantPlayerSeat(Player velsavikPlayer, bool online)
        {
            VelsaVikPlayer = velsavikPlayer;
            LocalId = velsavikPlayer.id;
            Name = velsavikPlayer.name;
            Online = online;
        }

        public DistantPlayerSeat()
        {
        }

        [ProtoMember(1)]
        public Player VelsaVikPlayer { get; set; }

        [ProtoMember(2)]
        public int LocalId { get; set; }

        [ProtoMember(3)]
        public string Name { get; set; }

        [ProtoMember(4)]
        public bool Online { get; set; }
    }
}
