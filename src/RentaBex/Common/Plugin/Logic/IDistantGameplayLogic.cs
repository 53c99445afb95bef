/*
 * The game's side of an online game, driven by DistantGameplayComponent from server events: the
 * state of type T, the seats and current player, and the calls for turns, presence, players
 * leaving or joining, messages of type U, game over and outcome.
 */
using System.Collections.Generic;
using com.zenmerix.async;
using RentaBex.WelviNor.Plugin.Domain.Players;

namespace RentaBex.Common.Plugin.Logic
{
    public interface IDistantGameplayLogic<T, U>
    {
        T GameState { get; set; }

        IPlayerSeat CurrentPlayer { get; set; }

        List<IPlayerSeat> PlayersSeats { get; }

        void UpdateNextPlayer(List<int> nextPlayerIds, bool afterTimeout);

        void RefreshGameStatus(StatusReport statusReport);

        bool IsGameOverOrGameOutcome();

        void PlayerPresenceUpdated();

        void GameAborted(GameAbortedRequest gameAbortedRequest);

        void SetGameOver();

        void LocalPlayerQuitGame(RobotPlayerSeat robot, GameStatus status);

        void OtherPlayerQuitGame(RobotPlayerSeat robot, GameStatus status);

        void PlayerJoinGame(DistantPlayerSeat distantPlayerSeat);

        void MessageReceived(U message);

        void SetGameOutcome(bool outcome);
    }
}
