// Stand-in for the online game server: its in-memory state (players' records, sessions, the main lobby and its
// chat, games with their seats, states, clocks and invitations) and the records it sends built from that state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using com.zenmerix;
using com.zenmerix.@async;

namespace GameServer
{
    public sealed class Account
    {
        public int Id;
        public string Name;
        public string Pass;
        public string Session;
        public int Karma = 100;
        public int Rank;
        public float RankScore;
        public int NbGames;
        public readonly HashSet<int> Buddies = new HashSet<int>();
        public readonly HashSet<int> Ignores = new HashSet<int>();
        public Conn Conn;

        public Player ToPlayer(int localId)
        {
            return new Player { id = localId, w_w_w_id = Id, name = Name, karma = Karma, rank = Rank, rank_score = RankScore, nb_games = NbGames, is_active = Conn != null };
        }
    }

    public sealed class Seat
    {
        public int LocalId;
        public Account Account; // null for a robot seat
        public long Remaining;
        public bool Armed;
        public DateTime ArmedAt;
        public bool? Accepted; // invitation answer; the inviter's seat is accepted from the start

        public long RemainingNow()
        {
            return Armed ? Remaining - (long)(DateTime.UtcNow - ArmedAt).TotalMilliseconds : Remaining;
        }
    }

    public sealed class Game
    {
        public long Id;
        public GameConfiguration Config;
        public string Password;
        public GameStatus Status = GameStatus.NOT_STARTED;
        public readonly List<Seat> Seats = new List<Seat>();
        public byte[] State;
        // Told to load the game now: its start state came in.
        public bool Loaded;
        public readonly List<int> NextPlayers = new List<int>();
        // The client sends the turn order with the player to act first: that player's action is required and its clock runs.
        public int Active { get { return NextPlayers.Count > 0 ? NextPlayers[0] : 0; } }
        public readonly List<int> Forfeiters = new List<int>();
        public readonly List<int> LeftPlayers = new List<int>();
        public int InvitedBy;
        public long CreatedAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public readonly List<ChatHistoryEntry> Chat = new List<ChatHistoryEntry>();
        public GameOutcomeRequest Outcome;

        public Player PlayerOf(Seat seat)
        {
            return seat.Account != null ? seat.Account.ToPlayer(seat.LocalId) : new Player { id = seat.LocalId, name = "Robot " + seat.LocalId, is_bot = true, is_active = true };
        }

        public Seat SeatOf(Account account)
        {
            return Seats.FirstOrDefault(s => s.Account == account);
        }

        public GameDetails Details()
        {
            var details = new GameDetails { game_id = Id, configuration = Config };
            details.players.AddRange(Seats.Select(PlayerOf));
            return details;
        }

        public List<StatusReport.PlayerClock> Clocks()
        {
            return Seats.Select(s => new StatusReport.PlayerClock { player_id = s.LocalId, clock = new GameClock { remaining = s.RemainingNow(), duration = Config.timeout * 1000L, armed = s.Armed } }).ToList();
        }

        public StatusReport Report()
        {
            var report = new StatusReport { game_id = Id, configuration = Config, status = Status, data = State, game_created_at = CreatedAt };
            report.players.AddRange(Seats.Select(PlayerOf));
            report.clock.AddRange(Clocks());
            report.forfeiters.AddRange(Forfeiters);
            report.left_players.AddRange(LeftPlayers);
            report.next_player_ids.AddRange(NextPlayers);
            report.active_player = Active;
            if (Config.@private)
            {
                report.invitation = new InvitationDetails { invited_by = InvitedBy };
                report.invitation.confirmation.AddRange(Seats.Where(s => s.Accepted.HasValue).Select(s => new InvitationDetails.Confirmation { player_id = s.LocalId, accepted = s.Accepted.Value }));
            }
            return report;
        }

        public IEnumerable<Conn> Connected()
        {
            return Seats.Where(s => s.Account != null && s.Account.Conn != null).Select(s => s.Account.Conn);
        }

        public void SendAll(int number, Func<Message> message)
        {
            foreach (var conn in Connected())
            {
                conn.Send(number, message());
            }
        }

        // Arms the clocks of the given seats and stops every other one.
        public void SetTurn(IEnumerable<int> next)
        {
            NextPlayers.Clear();
            NextPlayers.AddRange(next);
            foreach (var seat in Seats)
            {
                seat.Remaining = seat.RemainingNow();
                seat.Armed = seat.LocalId == Active && !Forfeiters.Contains(seat.LocalId) && seat.Remaining > 0;
                seat.ArmedAt = DateTime.UtcNow;
            }
        }
    }

    public static partial class Server
    {
        public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        public static readonly Dictionary<long, Game> Games = new Dictionary<long, Game>();
        public static readonly List<ChatHistoryEntry> LobbyChat = new List<ChatHistoryEntry>();
        public static readonly List<string> BlockedWords = new List<string>();
        private static int s_NextAccountId = 1000;
        private static long s_NextGameId = 1;

        public static Account AccountById(int id)
        {
            return Accounts.Values.FirstOrDefault(a => a.Id == id);
        }

        public static IEnumerable<Conn> Online()
        {
            return Accounts.Values.Where(a => a.Conn != null).Select(a => a.Conn);
        }

        public static IEnumerable<Conn> LobbyMembers()
        {
            return Online().Where(c => c.InLobby);
        }

        // The 2-byte zlib header, then the raw deflate stream of the protobuf bytes, as the client inflates them.
        public static byte[] Deflated(object value)
        {
            using (var output = new MemoryStream())
            {
                using (var zlib = new ZLibStream(output, CompressionLevel.Optimal, true))
                {
                    Model.Serialize(zlib, value);
                }
                return output.ToArray();
            }
        }

        public static void SendPlayerList()
        {
            var list = LobbyMembers().Select(c => c.Account)
                .Select(a => new SmallPlayer { w_w_w_id = a.Id, name = a.Name, karma = a.Karma, rank = a.Rank, rank_score = a.RankScore, nb_games = a.NbGames })
                .ToArray();
            byte[] bytes = Deflated(list);
            foreach (var conn in LobbyMembers())
            {
                conn.Send(604, new Message { lobby_player_list_request = new LobbyPlayerListRequest { player_list = bytes } });
            }
        }

        public static void SendGameList(IEnumerable<Conn> to)
        {
            var list = new GameList();
            list.games.AddRange(Games.Values.Where(g => !g.Config.@private && g.Status == GameStatus.NOT_STARTED).Select(g => g.Details()));
            byte[] bytes = Deflated(list);
            foreach (var conn in to)
            {
                conn.Send(609, new Message { lobby_game_list_request = new LobbyGameListRequest { game_list = bytes } });
            }
        }

        public static Game NewGame(GameConfiguration config, string password)
        {
            var game = new Game { Id = s_NextGameId++, Config = config, Password = password ?? string.Empty };
            Games[game.Id] = game;
            return game;
        }

        public static Seat AddSeat(Game game, Account account)
        {
            var seat = new Seat { LocalId = game.Seats.Count == 0 ? 1 : game.Seats.Max(s => s.LocalId) + 1, Account = account, Remaining = game.Config.timeout * 1000L };
            game.Seats.Add(seat);
            return seat;
        }

        public static Account NewAccount(string name, int id = 0)
        {
            var account = new Account { Id = id > 0 ? id : s_NextAccountId++, Name = name };
            Accounts[name] = account;
            return account;
        }
    }
}
