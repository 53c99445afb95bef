// Stand-in for the online game server: the main lobby (entering, leaving, its player and game lists), chat in the
// lobby and in games with their histories, and public games (creation, joining, leaving; quick match is the
// client joining a game it picks from the list).
using System;
using System.Linq;
using com.zenmerix.@async;

namespace GameServer
{
    public static partial class Server
    {
        private static bool HandleLobby(Conn conn, Message m)
        {
            var me = conn.Account;
            if (m.enter_lobby_request != null)
            {
                if (conn.InLobby)
                {
                    conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.PLAYER_ALREADY_IN_LOBBY } });
                    return true;
                }
                conn.InLobby = true;
                conn.Send(601, new Message { lobby_entered_request = new LobbyEnteredRequest() });
                SendPlayerList();
                SendGameList(new[] { conn });
            }
            else if (m.exit_lobby_request != null)
            {
                if (!conn.InLobby)
                {
                    conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.PLAYER_NOT_IN_LOBBY } });
                    return true;
                }
                conn.InLobby = false;
                conn.Send(603, new Message { lobby_exited_request = new LobbyExitedRequest() });
                SendPlayerList();
            }
            else if (m.get_chat_history_request != null)
            {
                long id = m.get_chat_history_request.game_id;
                var history = new ClientChatHistoryRequest { game_id = id };
                if (id == 0)
                {
                    history.entry.AddRange(LobbyChat.Where(e => !me.Ignores.Contains(e.player_id)));
                }
                else if (Games.TryGetValue(id, out Game game) && game.SeatOf(me) != null)
                {
                    history.entry.AddRange(game.Chat.Where(e => !me.Ignores.Contains(e.player_id)));
                }
                conn.Send(536, new Message { client_chat_history_request = history });
            }
            else if (m.multicast_chat_request != null)
            {
                Chat(conn, m.multicast_chat_request);
            }
            else if (m.lobby_create_game_request != null)
            {
                var game = NewGame(m.lobby_create_game_request.configuration ?? new GameConfiguration(), m.lobby_create_game_request.password);
                AddSeat(game, me);
                conn.Send(608, new Message { lobby_game_created_request = new LobbyGameCreatedRequest { game = game.Details() } });
                StartIfFull(game);
                SendGameList(LobbyMembers());
            }
            else if (m.lobby_join_game_request != null)
            {
                Join(conn, m.lobby_join_game_request);
            }
            else if (m.lobby_leave_game_request != null)
            {
                if (!Games.TryGetValue(m.lobby_leave_game_request.game_id, out Game game) || game.SeatOf(me) == null)
                {
                    conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.UNKNOWN_GAME } });
                    return true;
                }
                var seat = game.SeatOf(me);
                var leaving = game.PlayerOf(seat);
                if (game.Status == GameStatus.NOT_STARTED)
                {
                    game.Seats.Remove(seat);
                }
                else if (!game.LeftPlayers.Contains(seat.LocalId))
                {
                    game.LeftPlayers.Add(seat.LocalId);
                }
                var details = game.Details();
                if (!game.Seats.Contains(seat))
                {
                    conn.Send(614, new Message { lobby_player_left_game_request = new LobbyPlayerLeftGameRequest { game = details, leaving_player = leaving } });
                }
                game.SendAll(614, () => new Message { lobby_player_left_game_request = new LobbyPlayerLeftGameRequest { game = details, leaving_player = leaving } });
                if (game.Seats.All(s => s.Account == null))
                {
                    Games.Remove(game.Id);
                }
                SendGameList(LobbyMembers());
            }
            else
            {
                return false;
            }
            return true;
        }

        private static void Chat(Conn conn, MulticastChatRequest chat)
        {
            var me = conn.Account;
            Game game = null;
            if (chat.game_id != 0 && (!Games.TryGetValue(chat.game_id, out game) || game.SeatOf(me) == null))
            {
                conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.UNKNOWN_GAME } });
                return;
            }
            if (chat.game_id == 0 && !conn.InLobby)
            {
                conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.PLAYER_NOT_IN_LOBBY } });
                return;
            }
            var sender = me.ToPlayer(game != null ? game.SeatOf(me).LocalId : me.Id);
            string text = chat.text ?? string.Empty;
            if (BlockedWords.Any(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                conn.Send(526, new Message { client_chat_blocked_request = new ClientChatBlockedRequest { sender = sender } });
                return;
            }
            var entry = new ChatHistoryEntry { from = me.Name, text = text, player_id = me.Id, timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            (game != null ? game.Chat : LobbyChat).Add(entry);
            var to = game != null ? game.Connected() : LobbyMembers();
            foreach (var other in to.Where(c => !c.Account.Ignores.Contains(me.Id)).ToList())
            {
                other.Send(525, new Message { client_chat_request = new ClientChatRequest { sender = sender, text = text, game_id = chat.game_id } });
            }
        }

        private static void Join(Conn conn, LobbyJoinGameRequest join)
        {
            var me = conn.Account;
            bool found = Games.TryGetValue(join.game_id, out Game game);
            // The client's own reasons for refusing a join (CanJoin): full, karma, rank score, games played; and a
            // private, started or password-protected game.
            if (!found || game.Status != GameStatus.NOT_STARTED || game.Config.@private || game.SeatOf(me) != null
                || game.Seats.Count >= game.Config.max_players
                || me.Karma < game.Config.min_karma
                || me.RankScore < game.Config.min_rankscore
                || (game.Config.min_rankscore > 0 && me.NbGames < 20)
                || (!string.IsNullOrEmpty(game.Password) && game.Password != join.password))
            {
                conn.Send(612, new Message { lobby_join_denied_request = new LobbyJoinDeniedRequest { game_id = join.game_id, cause = LobbyJoinDeniedRequest.JoinError.Other } });
                return;
            }
            var seat = AddSeat(game, me);
            var details = game.Details();
            game.SendAll(611, () => new Message { lobby_new_player_request = new LobbyNewPlayerRequest { game = details, joining_player = me.Id } });
            StartIfFull(game);
            SendGameList(LobbyMembers());
        }

        // A public game with all its seats taken starts: every player is told the game is created (invited_by 0).
        private static void StartIfFull(Game game)
        {
            if (game.Config.@private || game.Status != GameStatus.NOT_STARTED || game.Seats.Count < Math.Max(1, game.Config.max_players))
            {
                return;
            }
            game.Status = GameStatus.IN_PROGRESS;
            game.SetTurn(game.Seats.Select(s => s.LocalId));
            var details = game.Details();
            game.SendAll(404, () => new Message { game_created_request = new GameCreatedRequest { details = details, invited_by = 0 } });
        }
    }
}
