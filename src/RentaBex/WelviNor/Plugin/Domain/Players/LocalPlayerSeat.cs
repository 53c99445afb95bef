/*
 * Serializable seat for a human player, copying its id and name from the given Player.
 */
using System;
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    [Serializable]
    [ProtoContract]
    public class LocalPlayerSeat : IPlayerSeat
    {
        /// <summary>
        /// Throws NullReferenceException on a null velsavikPlayer; LocalId and Name are copies that
        /// later changes to the player don't update.
        /// </summary>
        public LocalPlayerSeat(Player velsavikPlayer)
        {
            VelsaVikPlayer = velsavikPlayer;
            LocalId = velsavikPlayer.id;
            Name = velsavikPlayer.name;
        }

        public LocalPlayerSeat()
        {
        }

        [ProtoMember(1)]
        public Player VelsaVikPlayer { get; set; }

        [ProtoMember(2)]
        public int LocalId { get; set; }

        [ProtoMember(3)]
        public string Name { get; set; }
    }
}
