/*
 * Serializable robot seat with the same fields and wire tags as LocalPlayerSeat; the two differ
 * only by type.
 */
using System;
using com.zenmerix;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Players
{
    [Serializable]
    [ProtoContract]
    public class RobotPlayerSeat : IPlayerSeat
    {
        /// <summary>
        /// Copies the id and name once from velsavikPlayer, which must not be null.
        /// </summary>
        public RobotPlayerSeat(Player velsavikPlayer)
        {
            VelsaVikPlayer = velsavikPlayer;
            LocalId = velsavikPlayer.id;
            Name = velsavikPlayer.name;
        }

        public RobotPlayerSeat()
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
