/*
 * Serializable holder of session data shared across the plugin: connected player, session, current
 * game details and type, seats, invitation acceptances and game state.
 */
using System;
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using com.zenmerix.async;

namespace RentaBex.WelviNor.Plugin.Manager.Persistence
{
    [Serializable]
    public class Persistence
    {
        public com.zenmerix.Player ConnectedPlayer;
        public com.zenmerix.async.Session Session;
        public com.zenmerix.IGameDetails CurrentGameDetails;
        public Domain.GameConfiguration.GameType GameType;

        public List<IPlayerSeat> PlayerSeats;
        public List<int> InvitationAcceptedByPlayers; 

        public GameStateBase GameState;
    }
}
