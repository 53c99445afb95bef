// Stand-in for the game's web API: its state, kept in memory (accounts, tokens, awards, scores, ranks, cloud data).
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace WebApi
{
    public class User
    {
        public int Id;
        public string Login;
        public string Email;
        public string Password;
        public string Avatar = "avatar-neutral.jpg";
    }

    public class Token
    {
        public string Access;
        public string Refresh;
        public int? UserId;
        public string Scope;
        public DateTime Expires;
    }

    public class AwardRow
    {
        public int Id;
        public int UserId;
        public string Tag;
        public DateTimeOffset At;
    }

    public class ScoreRow
    {
        public int UserId;
        public int Score;
        public DateTimeOffset At;
    }

    public class RankRow
    {
        public int UserId;
        public int NbGames;
        public long Total;
        public int Score => NbGames == 0 ? 0 : (int)Math.Round((double)Total / NbGames);
    }

    // An error reply as the client parses it: {error, error_description, error_code, status}.
    public class ApiError : Exception
    {
        public readonly int Status;
        public readonly string Error;
        public readonly string Code;

        public ApiError(int status, string error, string description, string code) : base(description)
        {
            Status = status;
            Error = error;
            Code = code;
        }

        public IResult Reply()
        {
            return Results.Json(new { error = Error, error_description = Message, error_code = Code, status = Status }, statusCode: Status);
        }
    }

    public class Store
    {
        public readonly List<User> Users = new List<User>();
        public readonly Dictionary<string, Token> Tokens = new Dictionary<string, Token>();
        public readonly List<AwardRow> Awards = new List<AwardRow>();
        // (game, board, period) -> every score sent there.
        public readonly Dictionary<(string, string, string), List<ScoreRow>> Boards = new Dictionary<(string, string, string), List<ScoreRow>>();
        public readonly Dictionary<(string, int), RankRow> Ranks = new Dictionary<(string, int), RankRow>();
        public readonly Dictionary<(string, int), JsonObject> Cloud = new Dictionary<(string, int), JsonObject>();
        public readonly Dictionary<string, int> BannerTurn = new Dictionary<string, int>();
        private int m_NextAwardId = 1;

        public static string NewSecret()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        }

        public Token Issue(int? userId, int lifetimeSeconds)
        {
            Token token = new Token
            {
                // A user's token carries the user's id before a dot, as a signed token's subject does: the game server reads it.
                Access = userId.HasValue ? userId + "." + NewSecret() : NewSecret(),
                Refresh = userId.HasValue ? NewSecret() : null,
                UserId = userId,
                Scope = userId.HasValue ? "private" : "public",
                Expires = DateTime.UtcNow.AddSeconds(lifetimeSeconds)
            };
            Tokens[token.Access] = token;
            return token;
        }

        public User FindUser(string loginOrEmail)
        {
            return Users.Find(u => string.Equals(u.Login, loginOrEmail, StringComparison.OrdinalIgnoreCase)
                || string.Equals(u.Email, loginOrEmail, StringComparison.OrdinalIgnoreCase));
        }

        public User GetUser(int id)
        {
            return Users.Find(u => u.Id == id) ?? throw new ApiError(404, "not_found", "User not found", "API404");
        }

        public AwardRow AddAward(int userId, string tag)
        {
            AwardRow row = Awards.Find(a => a.UserId == userId && a.Tag == tag);
            if (row == null)
            {
                row = new AwardRow { Id = m_NextAwardId++, UserId = userId, Tag = tag, At = DateTimeOffset.UtcNow };
                Awards.Add(row);
            }
            return row;
        }

        public void PutScore(string game, string board, string period, int userId, int score)
        {
            if (!Boards.TryGetValue((game, board, period), out List<ScoreRow> rows))
            {
                Boards[(game, board, period)] = rows = new List<ScoreRow>();
            }
            rows.Add(new ScoreRow { UserId = userId, Score = score, At = DateTimeOffset.UtcNow });
            if (!Ranks.TryGetValue((game, userId), out RankRow rank))
            {
                Ranks[(game, userId)] = rank = new RankRow { UserId = userId };
            }
            rank.NbGames++;
            rank.Total += score;
        }

        // Each player's best score within the period (ever, week, day), best first, with competition ranks (1, 2, 2, 4).
        public List<(int Rank, ScoreRow Row)> Leaderboard(string game, string board, string period)
        {
            DateTimeOffset from = period == "day" ? DateTimeOffset.UtcNow.AddDays(-1)
                : period == "week" ? DateTimeOffset.UtcNow.AddDays(-7) : DateTimeOffset.MinValue;
            List<ScoreRow> best = (Boards.TryGetValue((game, board, period), out List<ScoreRow> rows) ? rows : new List<ScoreRow>())
                .Where(r => r.At >= from)
                .GroupBy(r => r.UserId)
                .Select(g => g.OrderByDescending(r => r.Score).First())
                .OrderByDescending(r => r.Score).ThenBy(r => r.At)
                .ToList();
            return best.Select(r => (best.FindIndex(b => b.Score == r.Score) + 1, r)).ToList();
        }

        // Players of one ranking: "established" after the provisional games are played, "provisional" before.
        public List<(int Rank, RankRow Row)> RankList(string game, bool established, int provisionalGames)
        {
            List<RankRow> rows = Ranks.Where(p => p.Key.Item1 == game && (p.Value.NbGames >= provisionalGames) == established)
                .Select(p => p.Value)
                .OrderByDescending(r => r.Score).ThenByDescending(r => r.NbGames).ThenBy(r => r.UserId)
                .ToList();
            return rows.Select(r => (rows.FindIndex(b => b.Score == r.Score) + 1, r)).ToList();
        }
    }
}
