// Stand-in for the online game server: sign-in and sessions, dropped connections, server statistics, player
// info, buddies, ignores and the presence of watched players.
using System;
using System.Collections.Generic;
using System.Linq;
using com.zenmerix;
using com.zenmerix.@async;

namespace GameServer
{
    public static partial class Server
    {
        // Sign-in is not rebuilt: a name and a password (or a web token) must be given; a name seen with a password
        // keeps that password.
        private static void SignIn(Conn conn, AsyncAuthRequest auth)
        {
            string secret = !string.IsNullOrEmpty(auth.pass) ? auth.pass : auth.partner_token?.sessionToken;
            Accounts.TryGetValue(auth.name ?? string.Empty, out Account account);
            if (string.IsNullOrEmpty(auth.name) || string.IsNullOrEmpty(secret)
                || (account != null && account.Pass != null && !string.IsNullOrEmpty(auth.pass) && account.Pass != auth.pass))
            {
                conn.Send(407, new Message { async_connection_error_request = new AsyncConnectionErrorRequest { code = ErrorCode.UNKNOWN_PLAYER } });
                return;
            }
            account = account ?? NewAccount(auth.name, WebUserId(auth.partner_token?.sessionToken));
            if (!string.IsNullOrEmpty(auth.pass))
            {
                account.Pass = auth.pass;
            }
            if (auth.device != null)
            {
                Console.WriteLine("Push token of " + account.Name + ": " + Convert.ToBase64String(auth.device.token));
            }
            if (account.Conn != null && account.Conn != conn)
            {
                var old = account.Conn;
                old.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.DUPLICATE_SESSION, msg = "signed in elsewhere" } });
                Dropped(old);
                old.Close();
            }
            if (auth.session == null || auth.session.id != account.Session)
            {
                account.Session = Guid.NewGuid().ToString("N");
            }
            account.Conn = conn;
            conn.Account = account;
            conn.Send(406, new Message { async_connected_request = new AsyncConnectedRequest { session = new Session { id = account.Session }, player = account.ToPlayer(account.Id) } });
            PresenceChanged(account, true);
        }

        // The web API's user id that a user's web token carries before its dot (0 without one): the player's w_w_w_id.
        private static int WebUserId(string token)
        {
            int id;
            return token != null && token.Contains('.') && int.TryParse(token.Substring(0, token.IndexOf('.')), out id) ? id : 0;
        }

        // A closed or replaced connection: the player leaves the lobby and is absent for watchers and co-players.
        private static void Dropped(Conn conn)
        {
            var account = conn.Account;
            if (account == null || account.Conn != conn)
            {
                return;
            }
            account.Conn = null;
            if (conn.InLobby)
            {
                conn.InLobby = false;
                SendPlayerList();
            }
            conn.CurrentGame = 0;
            foreach (var game in Games.Values.Where(g => g.SeatOf(account) != null))
            {
                SendPresence(game);
            }
            PresenceChanged(account, false);
        }

        private static void PresenceChanged(Account account, bool present)
        {
            foreach (var watcher in Online().Where(c => c.PresenceSubscribed && c.Watched.Contains(account.Id)))
            {
                var update = new AsyncBuddyPresencePartialUpdateRequest();
                (present ? update.present : update.absent).Add(account.Id);
                watcher.Send(517, new Message { async_buddy_presence_partial_update_request = update });
            }
            var stats = new ServerStatisticsRequest { connected_players = Online().Count() };
            foreach (var subscriber in Online().Where(c => c.StatsSubscribed))
            {
                subscriber.Send(409, new Message { server_statistics_request = stats });
            }
        }

        private static void SendWatched(Conn conn, IEnumerable<int> ids)
        {
            var update = new AsyncBuddyPresencePartialUpdateRequest();
            foreach (int id in ids)
            {
                (AccountById(id)?.Conn != null ? update.present : update.absent).Add(id);
            }
            conn.Send(517, new Message { async_buddy_presence_partial_update_request = update });
        }

        private static List<Player> Players(IEnumerable<int> ids)
        {
            return ids.Select(AccountById).Where(a => a != null).Select(a => a.ToPlayer(a.Id)).ToList();
        }

        private static bool HandleAccount(Conn conn, Message m)
        {
            var me = conn.Account;
            if (m.ask_server_statistics_request != null)
            {
                conn.StatsSubscribed = m.ask_server_statistics_request.subscribe;
                conn.Send(409, new Message { server_statistics_request = new ServerStatisticsRequest { connected_players = Online().Count() } });
            }
            else if (m.ask_player_info_request != null)
            {
                var other = AccountById(m.ask_player_info_request.player_id);
                if (other == null)
                {
                    conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.UNKNOWN_PLAYER } });
                    return true;
                }
                conn.Send(606, new Message { lobby_player_info_request = new LobbyPlayerInfoRequest { player = other.ToPlayer(other.Id) } });
            }
            else if (m.async_buddy_list_request != null)
            {
                var list = new AsyncBuddyList();
                list.player.AddRange(Players(me.Buddies));
                conn.Send(516, new Message { async_buddy_list_content_request = new AsyncBuddyListContentRequest { buddies = list } });
            }
            else if (m.async_ignore_list_request != null)
            {
                var list = new AsyncIgnoreList();
                list.player.AddRange(Players(me.Ignores));
                conn.Send(561, new Message { async_ignore_list_content_request = new AsyncIgnoreListContentRequest { ignores = list } });
            }
            else if (m.async_buddy_management_request != null)
            {
                var r = m.async_buddy_management_request;
                Manage(conn, me.Buddies, r.buddy?.player_id ?? 0, r.operation == AsyncBuddyManagementRequest.Operation.ADD,
                    p => conn.Send(519, new Message { async_buddy_added_request = new AsyncBuddyAddedRequest { added_buddy = p } }),
                    id => conn.Send(520, new Message { async_buddy_removed_request = new AsyncBuddyRemovedRequest { removed_buddy = new AsyncBuddy { player_id = id } } }));
            }
            else if (m.async_ignore_management_request != null)
            {
                var r = m.async_ignore_management_request;
                Manage(conn, me.Ignores, r.ignore?.player_id ?? 0, r.operation == AsyncIgnoreManagementRequest.Operation.ADD,
                    p => conn.Send(563, new Message { async_ignore_added_request = new AsyncIgnoreAddedRequest { added_ignore = p } }),
                    id => conn.Send(564, new Message { async_ignore_removed_request = new AsyncIgnoreRemovedRequest { removed_ignore = new AsyncIgnore { player_id = id } } }));
            }
            else if (m.register_presence_request != null)
            {
                conn.Watched.UnionWith(m.register_presence_request.player_ids);
                if (conn.PresenceSubscribed)
                {
                    SendWatched(conn, m.register_presence_request.player_ids);
                }
            }
            else if (m.subscribe_presence_service_request != null)
            {
                conn.PresenceSubscribed = true;
                SendWatched(conn, conn.Watched);
            }
            else if (m.unsubscribe_presence_service_request != null)
            {
                conn.PresenceSubscribed = false;
            }
            else
            {
                return false;
            }
            return true;
        }

        // Adds a player to a buddy or ignore list or removes one, then answers; an unknown player or oneself is an error.
        private static void Manage(Conn conn, HashSet<int> list, int id, bool add, Action<Player> added, Action<int> removed)
        {
            var other = AccountById(id);
            if (other == null || other == conn.Account)
            {
                conn.Send(505, new Message { error_request = new ErrorRequest { code = ErrorCode.UNKNOWN_PLAYER } });
            }
            else if (add)
            {
                list.Add(id);
                added(other.ToPlayer(other.Id));
            }
            else
            {
                list.Remove(id);
                removed(id);
            }
        }
    }
}
