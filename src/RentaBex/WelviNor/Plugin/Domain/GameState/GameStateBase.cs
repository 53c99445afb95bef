/*
 * Serializable game state: events, ids of the players to move next, and seats, plus an overridable
 * check hook.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.Players;
using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.GameState
{
    [Serializable]
    [ProtoContract]
    public class GameStateBase
    {
        [ProtoMember(1)]
        public List<IEvent> Events { get; set; }
        [ProtoMember(2)]
        public List<int> NextPlayers { get; set; }
        [ProtoMember(3)]
        public List<IPlayerSeat> PlayerSeats { get; set; }

        /// <summary>
        /// Does nothing here; subclasses may override it to validate the state.
        /// </summary>
        public virtual void CheckGameState()
        {
        }
    }
}
