// Stand-in for the game's web API: its routes (OAuth tokens, users, awards, scores, leaderboards, ranks, cloud data, showcase).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace WebApi
{
    public static class Api
    {
        public static void Map(WebApplication app, Store store, IConfigurationSection settings, Showcase showcase)
        {
            string clientId = settings["ClientId"];
            string clientSecret = settings["ClientSecret"];
            int lifetime = settings.GetValue<int>("TokenLifetimeSeconds");
            int provisionalGames = settings.GetValue<int>("ProvisionalGames");

            app.MapPost("/main/v2/oauth/token", async (HttpRequest req) =>
            {
                IFormCollection form = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
                lock (store)
                {
                    if (form["client_id"] != clientId || form["client_secret"] != clientSecret)
                    {
                        throw new ApiError(401, "invalid_client", "Client authentication failed", "API401");
                    }
                    Token token;
                    switch (form["grant_type"].ToString())
                    {
                        case "client_credentials":
                            token = store.Issue(null, lifetime);
                            break;
                        case "password":
                            if (string.IsNullOrEmpty(form["username"]) || string.IsNullOrEmpty(form["password"]))
                            {
                                throw new ApiError(400, "invalid_request", "Missing username or password", "API400");
                            }
                            User user = store.FindUser(form["username"]);
                            if (user == null || user.Password != form["password"])
                            {
                                throw new ApiError(400, "invalid_grant", "Invalid username and password combination", "API400");
                            }
                            token = store.Issue(user.Id, lifetime);
                            break;
                        case "refresh_token":
                            Token old = store.Tokens.Values.FirstOrDefault(t => t.Refresh != null && t.Refresh == form["refresh_token"]);
                            if (old == null)
                            {
                                throw new ApiError(400, "invalid_grant", "Invalid refresh token", "API400");
                            }
                            store.Tokens.Remove(old.Access);
                            token = store.Issue(old.UserId, lifetime);
                            break;
                        default:
                            throw new ApiError(400, "unsupported_grant_type", "Unsupported grant type", "API400");
                    }
                    return Results.Json(new { access_token = token.Access, refresh_token = token.Refresh, expires_in = lifetime, scope = token.Scope });
                }
            });

            app.MapGet("/main/v1/users", (HttpRequest req) =>
            {
                lock (store)
                {
                    Bearer(store, req);
                    string email = req.Query["email"];
                    string login = req.Query["login"];
                    IEnumerable<User> found;
                    if (!string.IsNullOrEmpty(email))
                    {
                        found = store.Users.Where(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
                    }
                    else if (!string.IsNullOrEmpty(login))
                    {
                        // A trailing % asks for every login that starts with the rest.
                        found = login.EndsWith('%')
                            ? store.Users.Where(u => u.Login.StartsWith(login.TrimEnd('%'), StringComparison.OrdinalIgnoreCase))
                            : store.Users.Where(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                        throw new ApiError(400, "invalid_request", "Give an email or a login to search", "API006");
                    }
                    return Data(new { users = found.Select(u => new { login_name = u.Login, user_id = u.Id }).ToArray() });
                }
            });

            app.MapPost("/main/v1/user", async (HttpRequest req) =>
            {
                JsonObject body = await Body(req) as JsonObject ?? throw new ApiError(400, "invalid_request", "The body must be a JSON object", "API006");
                string login = (string)body["login_name"] ?? string.Empty;
                string password = (string)body["password"] ?? string.Empty;
                string email = (string)body["email"] ?? string.Empty;
                lock (store)
                {
                    Bearer(store, req);
                    if (login.Length == 0)
                    {
                        throw new ApiError(400, "invalid_request", "Login name must be set", "API006");
                    }
                    if (!Regex.IsMatch(login, @"^[A-Za-z0-9_.\-]{3,32}$"))
                    {
                        throw new ApiError(400, "invalid_request", "Login name is invalid (3 to 32 letters, digits, _ . -)", "API006");
                    }
                    if (password.Length < 6)
                    {
                        throw new ApiError(400, "invalid_request", "Password is too weak (6 characters at least)", "API006");
                    }
                    if (!Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    {
                        throw new ApiError(400, "invalid_request", "Email address has a wrong format", "API001");
                    }
                    if (store.Users.Exists(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new ApiError(409, "conflict", "Email address already registered", "API011");
                    }
                    if (store.Users.Exists(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new ApiError(409, "conflict", "Login name already taken", "API013");
                    }
                    User user = new User { Id = store.Users.Count + 1, Login = login, Password = password, Email = email };
                    store.Users.Add(user);
                    app.Logger.LogInformation("Account {Id} created: {Login}", user.Id, user.Login);
                    return Data(new { user_id = user.Id, login_name = user.Login }, 201);
                }
            });

            app.MapGet("/main/v1/user/{id}", (HttpRequest req, string id) =>
            {
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, false);
                    string avatar = FilesUrl(app) + "images/avatars/" + user.Avatar;
                    return Data(new { user = new { user_id = user.Id, login_name = user.Login, avatar } });
                }
            });

            // Lost password: the reset code goes to the account's address (here: the log).
            app.MapDelete("/main/v1/user/{id}/password", (HttpRequest req, string id) =>
            {
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, false);
                    app.Logger.LogInformation("Password reset mail to {Email}: code {Code}", user.Email, Store.NewSecret().Substring(0, 8));
                    return Data(new { });
                }
            });

            app.MapPost("/main/v1/user/{id}/awards", async (HttpRequest req, string id) =>
            {
                List<string> tags = Achievements(await Body(req));
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, true);
                    tags.ForEach(t => store.AddAward(user.Id, t));
                    return Data(new { awards = AwardList(store, user.Id, 0, int.MaxValue) }, 201);
                }
            });

            app.MapDelete("/main/v1/user/{id}/awards", async (HttpRequest req, string id) =>
            {
                List<string> tags = Achievements(await Body(req));
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, true);
                    if (store.Awards.RemoveAll(a => a.UserId == user.Id && tags.Contains(a.Tag)) == 0)
                    {
                        throw new ApiError(404, "not_found", "Award not found", "API404");
                    }
                    return Data(new { awards = AwardList(store, user.Id, 0, int.MaxValue) });
                }
            });

            app.MapGet("/main/v1/user/{id}/awards", (HttpRequest req, string id, int? offset, int? limit) =>
            {
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, false);
                    return Data(new { awards = AwardList(store, user.Id, offset ?? 0, limit ?? 40) });
                }
            });

            app.MapPut("/main/v1/user/{id}/scores/{game}/{board}/{period}", async (HttpRequest req, string id, string game, string board, string period) =>
            {
                JsonNode body = await Body(req);
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, true);
                    Period(period);
                    if (body?["score"] is not JsonValue score || !score.TryGetValue(out int value))
                    {
                        throw new ApiError(400, "invalid_request", "score must be an integer", "API006");
                    }
                    store.PutScore(game, board, period, user.Id, value);
                    return Data(new { score = ScoreEntry(store, game, board, period, user.Id) });
                }
            });

            app.MapGet("/main/v1/user/{id}/scores/{game}/{board}/{period}", (HttpRequest req, string id, string game, string board, string period) =>
            {
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, false);
                    Period(period);
                    // The user's own line, in the leaderboard's form that the game reads it in.
                    object[] players = new[] { ScoreEntry(store, game, board, period, user.Id) }.Where(p => p != null).ToArray();
                    return Data(new { leaderboard = new { total = players.Length, players } });
                }
            });

            app.MapGet("/main/v1/game/{game}/leaderboards/{board}/{period}", (HttpRequest req, string game, string board, string period) =>
            {
                lock (store)
                {
                    Bearer(store, req);
                    Period(period);
                    var players = store.Leaderboard(game, board, period)
                        .Select(p => new { rank = p.Rank, id = p.Row.UserId, score = p.Row.Score, name = store.GetUser(p.Row.UserId).Login })
                        .ToArray();
                    return Data(new { leaderboard = new { total = players.Length, players } });
                }
            });

            app.MapGet("/main/v1/game/{game}/rank/{ranking}", (HttpRequest req, string game, string ranking) =>
            {
                lock (store)
                {
                    Bearer(store, req);
                    if (ranking != "established" && ranking != "provisional")
                    {
                        throw new ApiError(404, "not_found", "Unknown ranking " + ranking, "API404");
                    }
                    object[] ranks = store.RankList(game, ranking == "established", provisionalGames)
                        .Select(p => RankEntry(store, game, p.Row.UserId, provisionalGames)).ToArray();
                    return Data(new { ranks });
                }
            });

            app.MapGet("/main/v1/user/{id}/rank/{game}", (HttpRequest req, string id, string game) =>
            {
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, false);
                    return Data(new { user = RankEntry(store, game, user.Id, provisionalGames) });
                }
            });

            app.MapPost("/main/v1/user/{id}/data/{game}", async (HttpRequest req, string id, string game) =>
            {
                JsonObject body = await Body(req) as JsonObject ?? throw new ApiError(400, "invalid_request", "The body must be a JSON object", "API006");
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, true);
                    JsonObject data = CloudData(store, game, user.Id);
                    foreach (KeyValuePair<string, JsonNode> entry in body)
                    {
                        data[entry.Key] = entry.Value?.DeepClone();
                    }
                    return Data(new JsonObject { [game] = data.DeepClone() });
                }
            });

            app.MapGet("/main/v1/user/{id}/data/{game}", (HttpRequest req, string id, string game) =>
            {
                lock (store)
                {
                    User user = Target(store, Bearer(store, req), id, false);
                    return Data(new JsonObject { [game] = CloudData(store, game, user.Id).DeepClone() });
                }
            });

            app.MapGet("/main/v2/showcase/{kind}/{platform}/{lang}", (HttpRequest req, string kind, string platform, string lang, string tag, int? nbcol) =>
            {
                string media = FilesUrl(app) + "showcase/media/";
                lock (store)
                {
                    Bearer(store, req);
                    List<JsonObject> products = showcase.For(platform);
                    switch (kind)
                    {
                        case "banner":
                            products = products.Where(p => p["banner_image"] != null).ToList();
                            if (products.Count == 0)
                            {
                                throw new ApiError(404, "not_found", "No banner for " + platform, "API404");
                            }
                            int turn = store.BannerTurn.GetValueOrDefault(platform);
                            store.BannerTurn[platform] = turn + 1;
                            return Data(new { product = showcase.Product(products[turn % products.Count], lang, media, nbcol ?? 0) });
                        case "games":
                            if (!string.IsNullOrEmpty(tag) && tag != "none")
                            {
                                products = products.Where(p => p["tags"].AsArray().Any(t => (string)t == tag)).ToList();
                            }
                            break;
                        case "interstitial":
                            products = products.Where(p => p["interstitial"]?.GetValue<bool>() == true).ToList();
                            break;
                        default:
                            throw new ApiError(404, "not_found", "Unknown showcase " + kind, "API404");
                    }
                    return Data(new { products = products.Select(p => showcase.Product(p, lang, media, nbcol ?? 0)).ToArray() });
                }
            });
        }

        // The plain HTTP address of the files (version file, avatars, media): the engine's downloads don't take the self-signed certificate.
        private static string FilesUrl(WebApplication app)
        {
            return app.Urls.FirstOrDefault(u => u.StartsWith("http://"))?.TrimEnd('/') + "/";
        }

        private static IResult Data(object data, int status = 200)
        {
            return Results.Json(new { status, error = (string)null, data }, statusCode: status);
        }

        private static async Task<JsonNode> Body(HttpRequest req)
        {
            string text = await new StreamReader(req.Body).ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            }
            catch (System.Text.Json.JsonException)
            {
                throw new ApiError(400, "invalid_request", "The body is not valid JSON", "API006");
            }
        }

        // The token of the Authorization header ("bearer <token>"), still valid.
        private static Token Bearer(Store store, HttpRequest req)
        {
            string header = req.Headers.Authorization.ToString();
            string access = header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
            if (access == null || !store.Tokens.TryGetValue(access, out Token token) || token.Expires < DateTime.UtcNow)
            {
                throw new ApiError(401, "invalid_token", "The access token is missing, unknown or expired", "API401");
            }
            return token;
        }

        // The user a path names: "me" is the token's user; own asks that it be the token's user.
        private static User Target(Store store, Token token, string id, bool own)
        {
            if (id == "me" || own)
            {
                if (!token.UserId.HasValue)
                {
                    throw new ApiError(403, "insufficient_scope", "A user's token (scope private) is needed", "API403");
                }
                if (id != "me" && id != token.UserId.Value.ToString())
                {
                    throw new ApiError(403, "forbidden", "Only the token's own user can be changed", "API403");
                }
                return store.GetUser(token.UserId.Value);
            }
            return int.TryParse(id, out int number) ? store.GetUser(number) : throw new ApiError(404, "not_found", "User not found", "API404");
        }

        private static void Period(string period)
        {
            if (period != "ever" && period != "week" && period != "day")
            {
                throw new ApiError(404, "not_found", "Unknown period " + period, "API404");
            }
        }

        private static List<string> Achievements(JsonNode body)
        {
            List<string> tags = (body?["achievements"] as JsonArray)?.Select(a => (string)a?["achievement"]).Where(t => !string.IsNullOrEmpty(t)).ToList();
            if (tags == null || tags.Count == 0)
            {
                throw new ApiError(400, "invalid_request", "achievements must list at least one achievement", "API006");
            }
            return tags;
        }

        private static object[] AwardList(Store store, int userId, int offset, int limit)
        {
            return store.Awards.Where(a => a.UserId == userId).Skip(offset).Take(limit).Select(a => (object)new
            {
                id = a.Id,
                awarded_cet = a.At.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz"),
                awarded_ts = a.At.ToUnixTimeSeconds(),
                originality = (int?)null,
                rarity = (int?)null,
                info_id = (int?)null,
                table_id = (int?)null,
                tag = a.Tag
            }).ToArray();
        }

        private static object ScoreEntry(Store store, string game, string board, string period, int userId)
        {
            var entry = store.Leaderboard(game, board, period).FirstOrDefault(p => p.Row.UserId == userId);
            return entry.Row == null ? null : new { rank = entry.Rank, id = userId, score = entry.Row.Score, name = store.GetUser(userId).Login };
        }

        private static object RankEntry(Store store, string game, int userId, int provisionalGames)
        {
            RankRow row = store.Ranks.GetValueOrDefault((game, userId)) ?? new RankRow { UserId = userId };
            bool established = row.NbGames >= provisionalGames;
            var place = store.RankList(game, established, provisionalGames).FirstOrDefault(p => p.Row.UserId == userId);
            return new
            {
                id = userId,
                name = store.GetUser(userId).Login,
                nbgames = row.NbGames,
                rank = place.Row == null ? (int?)null : place.Rank,
                score = row.Score,
                karma = (int?)null,
                ranking = established ? "established" : "provisional"
            };
        }

        private static JsonObject CloudData(Store store, string game, int userId)
        {
            if (!store.Cloud.TryGetValue((game, userId), out JsonObject data))
            {
                store.Cloud[(game, userId)] = data = new JsonObject();
            }
            return data;
        }
    }
}
