/*
 * Bridges server connection events to one game's gameplay logic, keeping seats, shared game state
 * and turn order in sync. Init subscribes eight handlers on the ServerConnection and Dispose
 * removes the same eight, so the two should be paired. Most handlers ignore messages whose game_id
 * differs from Persistence.CurrentGameDetails, and several also stop once the logic reports game
 * over or outcome. Incoming payloads go through RefreshPlayerSeat and RetrieveGameState before the
 * logic is told about next players, status or replacements. Local moves go the other way through
 * CommitAction, which rotates the turn order and sends the whole state to the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RentaBex.Common.Plugin.Logic;
using RentaBex.Common.Plugin.Utils.Extensions;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.Players;
using RentaBex.WelviNor.Plugin.Exceptions;
using RentaBex.WelviNor.Plugin.Manager.Persistence;
using ProtoBuf;
using com.zenmerix.async;

namespace RentaBex.WelviNor.Plugin.Logic.Gameplay
{
    /// <summary>
    /// T is the game state type decoded from server payloads and sent on commit; U is the message
    /// type decoded from client data.
    /// </summary>
    public class DistantGameplayComponent<T, U> : IDisposable, ILogic
        where T : GameStateBase
        where U : IMessage
    {
        /// <summary>
        /// Holds the seats, current player and GameState that every handler reads and replaces.
        /// </summary>
        IDistantGameplayLogic<T, U> _distantGameplayLogic;

        public DistantGameplayComponent(Network.ServerConnection serverConnection, Persistence persistence, IDistantGameplayLogic<T, U> distantGameplayLogic)
        {
            ServerConnection = serverConnection;
            Persistence = persistence;
            _distantGameplayLogic = distantGameplayLogic;
        }

        public Persistence Persistence { get; set; }
        public Network.ServerConnection ServerConnection { get; set; }

        /// <summary>
        /// Each call adds another subscription to every event, so calling it twice makes every
        /// handler run twice per message.
        /// </summary>
        public void Init()
        {
            ServerConnection.GameStatusReportEvent += ServerConnection_GameStatusReportEvent;
            ServerConnection.ActionRequiredEvent += ServerConnection_ActionRequiredEvent;
            ServerConnection.PlayerPresenceUpdatedEvent += ServerConnection_PlayerPresenceUpdatedEvent;
            ServerConnection.GameAbortedEvent += ServerConnection_GameAbortedEvent;
            ServerConnection.PlayerReplacedEvent += ServerConnection_PlayerReplacedEvent;
            ServerConnection.ClientDataEvent += ServerConnection_ClientDataEvent;
            ServerConnection.GameOutcomeEvent += ServerConnection_GameOutcomeEvent;
            ServerConnection.PlayerTimeoutEvent += ServerConnection_PlayerTimeoutEvent;
        }
        
        /// <summary>
        /// With nextPlayerTurn true the head of NextPlayers moves to the tail before sending, e.g.
        /// [3, 5, 7] becomes [5, 7, 3]; with false the order is sent unchanged.
        /// </summary>
        public void CommitAction(bool nextPlayerTurn = true)
        {
            if (nextPlayerTurn)
            {
                int first = _distantGameplayLogic.GameState.NextPlayers.First();
                _distantGameplayLogic.GameState.NextPlayers.RemoveAt(0);
                _distantGameplayLogic.GameState.NextPlayers.Add(first);
            }

            // Sends the game id, the current player's LocalId, the order and the full state in one
            // call, so the state must already hold the local move.
            ServerConnection.CommitAction<T>(Persistence.CurrentGameDetails.game_id, _distantGameplayLogic.CurrentPlayer.LocalId, _distantGameplayLogic.GameState.NextPlayers, _distantGameplayLogic.GameState);
        }

        /// <summary>
        /// The request depends only on the stored game mode: synchronous round-based sends
        /// SwitchedToGameRequest with null, any other mode sends LeaveSyncGameRequest with the game
        /// id.
        /// </summary>
        public void LeaveGame()
        {
            if (Persistence.CurrentGameDetails.configuration.game_mode == com.zenmerix.async.GameConfiguration.GameMode.synchronous_round_based)
            {
                ServerConnection.SwitchedToGameRequest(null);
            }
            else
            {
                ServerConnection.LeaveSyncGameRequest(Persistence.CurrentGameDetails.game_id);
            }
        }

        /// <summary>
        /// Adds a seat for each server player whose id matches no seat's LocalId; existing seats
        /// are left as they are, even if that player has since left.
        /// </summary>
        private void RefreshPlayerSeat(List<com.zenmerix.Player> velsavikPlayers, List<int> leftPlayers)
        {
            foreach (com.zenmerix.Player velsavikPlayer in velsavikPlayers)
            {
                IPlayerSeat playerSeat = _distantGameplayLogic.PlayersSeats.Find(ps => ps.LocalId == velsavikPlayer.id);

                if (playerSeat == null)
                {
                    // Players listed as having left get a robot seat; of the rest, the one sharing
                    // the connected player's w_w_w_id gets the local seat and others get a distant
                    // seat.
                    if (leftPlayers.Contains(velsavikPlayer.id))
                    {
                        playerSeat = new RobotPlayerSeat(velsavikPlayer);
                    }
                    else
                    {
                        if (velsavikPlayer.w_w_w_id == Persistence.ConnectedPlayer.w_w_w_id)
                        {
                            playerSeat = new LocalPlayerSeat(velsavikPlayer);
                            // Copies the seat's id to the connected player so later lookups by
                            // LocalId find the local player.
                            Persistence.ConnectedPlayer.id = playerSeat.LocalId;
                        }
                        else
                        {
                            playerSeat = new DistantPlayerSeat(velsavikPlayer, true);
                        }
                    }
                    _distantGameplayLogic.PlayersSeats.Add(playerSeat);
                }
            }

            // The match is by w_w_w_id; when no seat matches, List.Find yields null and
            // CurrentPlayer becomes null.
            if (_distantGameplayLogic.CurrentPlayer != null)
            {
                // Updating current player in case of reconnection
                _distantGameplayLogic.CurrentPlayer = _distantGameplayLogic.PlayersSeats.Find((ps) => ps.VelsaVikPlayer.w_w_w_id == _distantGameplayLogic.CurrentPlayer.VelsaVikPlayer.w_w_w_id);
            }
        }

        /// <summary>
        /// Returns false only when a non-empty payload decodes to a state with fewer events than
        /// the current one; null or empty data leaves the state unchanged and returns true.
        /// </summary>
        private bool RetrieveGameState(byte[] data)
        {
            bool result = true;

            if (data != null && data.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    T newGameState = null;
                    newGameState = (T)ServerConnection.GameDataModel.Deserialize(ms, newGameState, typeof(T));
                    newGameState.CheckGameState();
                    // Equal counts still replace the state; e.g. with 12 current events, an
                    // incoming 10 is rejected while 12 or 13 is accepted.
                    if (newGameState.Events.Count >= _distantGameplayLogic.GameState.Events.Count)
                    {
                        _distantGameplayLogic.GameState = newGameState;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        #region server connection event handlers

        /// <summary>
        /// Has no game-over check, so reports still apply after the game ends. Seats, then state,
        /// then next players, then status are updated, so the status arrives after seats and state
        /// reflect the report.
        /// </summary>
        void ServerConnection_GameStatusReportEvent(StatusReport statusReport)
        {
            if (statusReport.game_id == Persistence.CurrentGameDetails.game_id)
            {
                RefreshPlayerSeat(statusReport.players, statusReport.left_players);
                RetrieveGameState(statusReport.data);

                _distantGameplayLogic.UpdateNextPlayer(statusReport.next_player_ids, false);

                _distantGameplayLogic.RefreshGameStatus(statusReport);
            }
        }

        /// <summary>
        /// Passes an empty left list, so new players here never get robot seats. A
        /// DataCorruptedException from any step is logged and swallowed, keeping whatever was
        /// updated before it.
        /// </summary>
        void ServerConnection_ActionRequiredEvent(ActionRequiredRequest actionRequiredRequest)
        {
            try
            {
                if (actionRequiredRequest.game_id == Persistence.CurrentGameDetails.game_id)
                {
                    RefreshPlayerSeat(actionRequiredRequest.players, new List<int>());
                    RetrieveGameState(actionRequiredRequest.state);

                    _distantGameplayLogic.UpdateNextPlayer(actionRequiredRequest.next_player_ids, false);
                }
            }
            catch (DataCorruptedException exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }

        void ServerConnection_PlayerPresenceUpdatedEvent(PlayerPresenceUpdateRequest playerPresenceUpdateRequest)
        {
            // Only distant seats change: each is online when its LocalId is in in_game, so an
            // empty list marks all of them offline.
            if (_distantGameplayLogic.IsGameOverOrGameOutcome() || playerPresenceUpdateRequest.game_id != Persistence.CurrentGameDetails.game_id) return;

            foreach (IPlayerSeat item in _distantGameplayLogic.PlayersSeats)
            {
                if (item is DistantPlayerSeat)
                {
                    DistantPlayerSeat player = item as DistantPlayerSeat;

                    player.Online = playerPresenceUpdateRequest.in_game.Contains(player.LocalId);
                }
            }

            _distantGameplayLogic.PlayerPresenceUpdated();
        }

        void ServerConnection_GameAbortedEvent(GameAbortedRequest gameAbortedRequest)
        {
            if (_distantGameplayLogic.IsGameOverOrGameOutcome() || gameAbortedRequest.game_id != Persistence.CurrentGameDetails.game_id) return;

            _distantGameplayLogic.GameAborted(gameAbortedRequest);
        }

        void ServerConnection_PlayerReplacedEvent(PlayerReplacedRequest playerReplacedRequest)
        {
            if (_distantGameplayLogic.IsGameOverOrGameOutcome() || playerReplacedRequest.game_id != Persistence.CurrentGameDetails.game_id) return;

            // The seat is swapped for a new seat of the other kind built from the same server
            // player and appended, so seat order can change.
            IPlayerSeat player = _distantGameplayLogic.PlayersSeats.Find(p => p.LocalId == playerReplacedRequest.player_id);

            if (playerReplacedRequest.become_robot == true)
            {
                RobotPlayerSeat robot = new RobotPlayerSeat(player.VelsaVikPlayer);
                _distantGameplayLogic.PlayersSeats.Remove(player);
                _distantGameplayLogic.PlayersSeats.Add(robot);

                // When the replaced seat was the local one, the game is marked over before the
                // logic is told it quit.
                if (player is LocalPlayerSeat)
                {
                    _distantGameplayLogic.SetGameOver();
                    _distantGameplayLogic.LocalPlayerQuitGame(robot, playerReplacedRequest.status);
                }
                else
                {
                    _distantGameplayLogic.OtherPlayerQuitGame(robot, playerReplacedRequest.status);
                }
            }
            else if (playerReplacedRequest.become_robot == false)
            {
                DistantPlayerSeat distantPlayerSeat = new DistantPlayerSeat(player.VelsaVikPlayer, true);
                _distantGameplayLogic.PlayersSeats.Remove(player);
                _distantGameplayLogic.PlayersSeats.Add(distantPlayerSeat);
                _distantGameplayLogic.PlayerJoinGame(distantPlayerSeat);
            }
        }

        /// <summary>
        /// No game id or game-over check here; any non-empty payload is decoded as U and passed to
        /// the logic.
        /// </summary>
        void ServerConnection_ClientDataEvent(ClientDataRequest clientDataRequest)
        {
            if (clientDataRequest.data != null && clientDataRequest.data.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream(clientDataRequest.data))
                {
                    U newMessage = default(U);
                    newMessage = (U)ServerConnection.GameDataModel.Deserialize(ms, newMessage, typeof(U));

                    _distantGameplayLogic.MessageReceived(newMessage);
                }
            }
        }

        void ServerConnection_GameOutcomeEvent(GameOutcomeRequest gameOutcomeRequest)
        {
            if (_distantGameplayLogic.IsGameOverOrGameOutcome() || gameOutcomeRequest.game_id != Persistence.CurrentGameDetails.game_id) return;

            // The outcome is set even if the final state was rejected as older.
            RetrieveGameState(gameOutcomeRequest.data);
            _distantGameplayLogic.SetGameOutcome(true);
        }

        void ServerConnection_PlayerTimeoutEvent(PlayerTimeoutRequest playerTimeoutRequest)
        {
            if (_distantGameplayLogic.IsGameOverOrGameOutcome() || playerTimeoutRequest.game_id != Persistence.CurrentGameDetails.game_id) return;

            // Next players update only when a newer state was accepted or no state was sent; a
            // stale timeout is ignored.
            bool stateUpdated = RetrieveGameState(playerTimeoutRequest.state);

            if (stateUpdated) _distantGameplayLogic.UpdateNextPlayer(playerTimeoutRequest.next_player_ids, true);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Removes exactly the handlers added in Init.
        /// </summary>
        public void Dispose()
        {
            ServerConnection.GameStatusReportEvent -= ServerConnection_GameStatusReportEvent;
            ServerConnection.ActionRequiredEvent -= ServerConnection_ActionRequiredEvent;
            ServerConnection.PlayerPresenceUpdatedEvent -= ServerConnection_PlayerPresenceUpdatedEvent;
            ServerConnection.GameAbortedEvent -= ServerConnection_GameAbortedEvent;
            ServerConnection.PlayerReplacedEvent -= ServerConnection_PlayerReplacedEvent;
            ServerConnection.ClientDataEvent -= ServerConnection_ClientDataEvent;
            ServerConnection.GameOutcomeEvent -= ServerConnection_GameOutcomeEvent;
            ServerConnection.PlayerTimeoutEvent -= ServerConnection_PlayerTimeoutEvent;
        }

        #endregion
    }
}
