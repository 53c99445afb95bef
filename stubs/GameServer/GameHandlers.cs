// Stand-in for the online game server: private games and invitations, committed states and action-required,
// multicast data, the load-game-now message when a game starts, presence in games, status reports, clocks and timeouts, forfeits, game over, outcome and ranks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.zenmerix;
using com.zenmerix.@async;
using RentaBex.WelviNor.Allalor.Domain.GameState.Events;
using RentaBex.WelviNor.Allalor.Domain.Message;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using GameMessage = RentaBex.WelviNor.Allalor.Domain.Message.Message;
using Message = com.zenmerix.@async.Message;

namespace GameServer
{
    public static partial class Server
    {
        private static void Error(Conn conn, ErrorCode code)
        {
            conn.Send(505, new Message { error_request = new ErrorRequest { code = code } });
        }

        // A seat someone else may play for: a robot, a forfeiter, a player who left or ran out of time.
        private static bool Unmanned(Game game, Seat seat)
        {
            return seat.Account == null || game.Forfeiters.Contains(seat.LocalId) || game.LeftPlayers.Contains(seat.LocalId) || (game.Config.timeout > 0 && seat.RemainingNow() <= 0);
        }

        private static bool HandleGame(Conn conn, Message m)
        {
            var me = conn.Account;
            if (m.engage_game_with_friends_request != null)
            {
                Invite(conn, m.engage_game_with_friends_request);
                return true;
            }
            if (m.whats_new_pussycat_request != null)
            {
                long id = m.whats_new_pussycat_request.game_id;
                var reports = new GameStatusReportRequest();
                reports.reports.AddRange(Games.Values
                    .Where(g => g.SeatOf(me) != null && (id != 0 ? g.Id == id : g.Status != GameStatus.OVER && g.Status != GameStatus.ABORTED))
                    .Select(g => g.Report()));
                conn.Send(512, new Message { game_status_report_request = reports });
                return true;
            }
            if (m.switched_to_game_request != null)
            {
                SwitchTo(conn, m.switched_to_game_request.game_id);
                return true;
            }
            if (m.leave_sync_game_request != null)
            {
                if (conn.CurrentGame == m.leave_sync_game_request.game_id)
                {
                    SwitchTo(conn, 0);
                }
                return true;
            }
            // The game confirms that it showed a game's outcome; nothing answers it.
            if (m.game_outcome_confirmation_request != null)
            {
                return true;
            }
            long gameId = m.answer_invitation_request?.game_id ?? m.commit_action_request?.game_id ?? m.multicast_data_request?.game_id
                ?? m.get_clocks_request?.game_id ?? m.resume_sync_game_request?.game_id ?? m.game_forfeit_request?.game_id
                ?? m.game_over_request?.game_id ?? -1;
            if (gameId == -1)
            {
                return false;
            }
            if (!Games.TryGetValue(gameId, out Game game) || game.SeatOf(me) == null)
            {
                Error(conn, ErrorCode.UNKNOWN_GAME);
                return true;
            }
            var mySeat = game.SeatOf(me);
            if (m.answer_invitation_request != null)
            {
                if (game.Status != GameStatus.WAITING_INVITATION || mySeat.LocalId == game.InvitedBy)
                {
                    Error(conn, ErrorCode.NOT_YOUR_INVITATION);
                    return true;
                }
                bool accept = m.answer_invitation_request.accept;
                mySeat.Accepted = accept;
                var invitee = game.PlayerOf(mySeat);
                game.SendAll(541, () => new Message { invitation_answered_request = new InvitationAnsweredRequest { game_id = game.Id, accept = accept, invitee = invitee } });
                if (!accept)
                {
                    game.Status = GameStatus.ABORTED;
                }
                else if (game.Seats.All(s => s.Account == null || s.Accepted == true))
                {
                    game.Status = GameStatus.IN_PROGRESS;
                    game.SetTurn(game.Seats.Select(s => s.LocalId));
                }
            }
            else if (m.commit_action_request != null)
            {
                var commit = m.commit_action_request;
                var turnSeat = game.Seats.FirstOrDefault(s => s.LocalId == commit.player_id);
                if (game.Status != GameStatus.IN_PROGRESS)
                {
                    Error(conn, ErrorCode.WRONG_STATE);
                    return true;
                }
                if (turnSeat == null || !game.NextPlayers.Contains(commit.player_id) || (turnSeat != mySeat && !Unmanned(game, turnSeat)))
                {
                    Error(conn, ErrorCode.NOT_YOUR_TURN);
                    return true;
                }
                GameStateBase start = game.Loaded ? null : StartState(commit.next_state);
                game.State = commit.next_state;
                game.SetTurn(commit.next_player_ids);
                if (start != null)
                {
                    game.Loaded = true;
                    SendLoadGameNow(game, start);
                }
                SendActionRequired(game, start != null ? conn : null);
            }
            else if (m.multicast_data_request != null)
            {
                var data = m.multicast_data_request;
                foreach (var seat in game.Seats.Where(s => s.Account?.Conn != null && s != mySeat && (data.recipient_ids.Count == 0 || data.recipient_ids.Contains(s.LocalId))))
                {
                    seat.Account.Conn.Send(503, new Message { client_data_request = new ClientDataRequest { game_id = game.Id, data = data.data } });
                }
            }
            else if (m.get_clocks_request != null)
            {
                var clocks = new ClocksStatusRequest { game_id = game.Id };
                clocks.clock.AddRange(game.Clocks());
                conn.Send(547, new Message { clocks_status_request = clocks });
            }
            else if (m.resume_sync_game_request != null)
            {
                SwitchTo(conn, game.Id);
            }
            else if (m.game_forfeit_request != null)
            {
                Forfeit(game, mySeat);
            }
            else if (m.game_over_request != null)
            {
                GameOver(conn, game, m.game_over_request);
            }
            return true;
        }

        private static void Invite(Conn conn, EngageGameWithFriendsRequest request)
        {
            var me = conn.Account;
            var invitees = request.friends.Select(id => id == 0 ? null : AccountById(id)).ToList();
            if (request.friends.Any(id => id != 0 && (AccountById(id) == null || AccountById(id) == me)))
            {
                Error(conn, ErrorCode.UNKNOWN_PLAYER);
                return;
            }
            if (invitees.Any(a => a != null && a.Ignores.Contains(me.Id)))
            {
                Error(conn, ErrorCode.INVITATION_DENIED);
                return;
            }
            var config = request.configuration ?? new GameConfiguration();
            config.@private = true;
            var game = NewGame(config, string.Empty);
            AddSeat(game, me).Accepted = true;
            foreach (var invitee in invitees)
            {
                AddSeat(game, invitee);
            }
            game.InvitedBy = 1;
            game.Status = GameStatus.WAITING_INVITATION;
            if (invitees.All(a => a == null))
            {
                game.Status = GameStatus.IN_PROGRESS;
                game.SetTurn(game.Seats.Select(s => s.LocalId));
            }
            var details = game.Details();
            game.SendAll(404, () => new Message { game_created_request = new GameCreatedRequest { details = details, invited_by = game.InvitedBy } });
        }

        // A committed state that holds the game's start event (the game starts), or null.
        private static GameStateBase StartState(byte[] state)
        {
            var parsed = state == null ? null : (GameStateBase)Model.Deserialize(new MemoryStream(state), null, typeof(GameStateBase));
            return parsed?.Events != null && parsed.Events.OfType<StartGameEvent>().Any() ? parsed : null;
        }

        // When a game starts, every connected player of it gets the game message that tells it to load the game now,
        // with the start state, as the players' own game messages come (client data).
        private static void SendLoadGameNow(Game game, GameStateBase start)
        {
            var stream = new MemoryStream();
            Model.Serialize(stream, new GameMessage(start, MessageType.LoadGameNow));
            byte[] data = stream.ToArray();
            foreach (var seat in game.Seats.Where(s => s.Account?.Conn != null))
            {
                seat.Account.Conn.Send(503, new Message { client_data_request = new ClientDataRequest { game_id = game.Id, data = data } });
            }
        }

        // Action-required goes to the player to act; where that seat is unmanned, to every connected player, whose
        // clients play for it. The committer of a game's start state (the game's SendStateToServer) first gets one of
        // its own, the answer to that commit, which its client takes as such and drops.
        private static void SendActionRequired(Game game, Conn committer = null)
        {
            var next = game.Seats.Where(s => s.LocalId == game.Active).ToList();
            var to = next.Any(s => Unmanned(game, s)) ? game.Seats.Where(s => !Unmanned(game, s)) : next;
            var players = game.Seats.Select(game.PlayerOf).ToList();
            foreach (var conn in new[] { committer }.Concat(to.Select(s => s.Account?.Conn)).Where(c => c != null))
            {
                var required = new ActionRequiredRequest { game_id = game.Id, state = game.State };
                required.players.AddRange(players);
                required.next_player_ids.AddRange(game.NextPlayers);
                conn.Send(500, new Message { action_required_request = required });
            }
        }

        private static void SwitchTo(Conn conn, long gameId)
        {
            long previous = conn.CurrentGame;
            conn.CurrentGame = gameId;
            foreach (long id in new[] { previous, gameId }.Distinct())
            {
                if (Games.TryGetValue(id, out Game game))
                {
                    SendPresence(game);
                }
            }
        }

        private static void SendPresence(Game game)
        {
            var update = new PlayerPresenceUpdateRequest { game_id = game.Id };
            foreach (var seat in game.Seats)
            {
                var conn = seat.Account?.Conn;
                (seat.Account == null || conn != null ? update.present : update.absent).Add(seat.LocalId);
                if (seat.Account == null || (conn != null && conn.CurrentGame == game.Id))
                {
                    update.in_game.Add(seat.LocalId);
                }
            }
            game.SendAll(506, () => new Message { player_presence_update_request = update });
        }

        private static void Forfeit(Game game, Seat seat)
        {
            if (!game.Forfeiters.Contains(seat.LocalId))
            {
                game.Forfeiters.Add(seat.LocalId);
            }
            seat.Remaining = seat.RemainingNow();
            seat.Armed = false;
            game.SendAll(514, () => new Message { game_forfeited_request = new GameForfeitedRequest { game_id = game.Id, player_id = seat.LocalId } });
            if (game.Status != GameStatus.IN_PROGRESS)
            {
                game.Status = GameStatus.ABORTED;
                return;
            }
            game.SendAll(537, () => new Message { player_replaced_request = new PlayerReplacedRequest { game_id = game.Id, player_id = seat.LocalId, become_robot = true, status = game.Status } });
            if (seat.LocalId == game.Active)
            {
                SendActionRequired(game);
            }
        }

        private static void GameOver(Conn conn, Game game, GameOverRequest over)
        {
            if (game.Outcome != null)
            {
                conn.Send(508, new Message { game_outcome_request = game.Outcome });
                return;
            }
            if (game.Status != GameStatus.IN_PROGRESS)
            {
                Error(conn, ErrorCode.WRONG_STATE);
                return;
            }
            game.Status = GameStatus.OVER;
            game.State = over.data;
            game.SetTurn(new int[0]);
            var outcome = new GameOutcomeRequest { game_id = game.Id, data = over.data };
            var rated = over.finalScores
                .Select(f => (score: f, seat: game.Seats.FirstOrDefault(s => s.LocalId == f.player_id)))
                .Where(x => x.seat?.Account != null).ToList();
            var before = rated.ToDictionary(x => x.seat, x => x.seat.Account.RankScore);
            foreach (var (score, seat) in rated)
            {
                var account = seat.Account;
                account.NbGames++;
                if (over.is_ranked && game.Config.rated && rated.Count > 1)
                {
                    // Elo over every pair of human players: a better game rank wins, an equal score draws.
                    double delta = 0;
                    foreach (var (otherScore, otherSeat) in rated.Where(x => x.seat != seat))
                    {
                        double expected = 1 / (1 + Math.Pow(10, (before[otherSeat] - before[seat]) / 400.0));
                        double result = score.game_score == otherScore.game_score ? 0.5 : score.game_rank < otherScore.game_rank ? 1 : 0;
                        delta += 32 * (result - expected) / (rated.Count - 1);
                    }
                    account.RankScore = (float)Math.Max(0, before[seat] + delta);
                }
                outcome.ranking_update.Add(new PlayerRankingUpdate { player_id = seat.LocalId, old_rank_score = before[seat], new_rank_score = account.RankScore });
            }
            var ranked = Accounts.Values.Where(a => a.NbGames > 0).OrderByDescending(a => a.RankScore).ToList();
            foreach (var account in Accounts.Values)
            {
                account.Rank = account.NbGames > 0 ? ranked.IndexOf(account) + 1 : 0;
            }
            game.Outcome = outcome;
            game.SendAll(508, () => new Message { game_outcome_request = outcome });
        }

        // Runs every second: a player whose clock runs out is timed out; the others are told, to play for them.
        private static void CheckClocks()
        {
            foreach (var game in Games.Values.Where(g => g.Status == GameStatus.IN_PROGRESS))
            {
                foreach (var seat in game.Seats.Where(s => s.Armed && s.RemainingNow() <= 0).ToList())
                {
                    seat.Remaining = 0;
                    seat.Armed = false;
                    foreach (var other in game.Seats.Where(s => s != seat && !Unmanned(game, s) && s.Account.Conn != null))
                    {
                        var timeout = new PlayerTimeoutRequest { game_id = game.Id, state = game.State };
                        timeout.next_player_ids.AddRange(game.NextPlayers);
                        other.Account.Conn.Send(504, new Message { player_timeout_request = timeout });
                    }
                }
            }
        }
    }
}
