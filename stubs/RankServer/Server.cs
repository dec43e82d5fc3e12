// Stand-in for the game's ranking server: answers NetworkHelper's URLs (create, update, top, season,
// reward, season_reward, season_reward_rule) on an HttpListener at http://127.0.0.1:<port>/, in the
// shapes RankingPanel and NickNameSettingPanel parse. Users live in memory and are ranked by the
// scores they send. Seasons follow each other every SeasonSeconds from Start; when one ends, each user
// gets the reward of their high-score rank (re_sign, re_coin, re_key) and each player of that season
// the reward of their season tier (season_sign, season_dan, season_coin, season_key), once each.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;

namespace RankServer
{
    public class Server
    {
        /// <summary>
        /// The tiers by rank, best first: a rank up to MaxRank is in that tier (the last takes every
        /// rank left). Both rewards and the rule answer come from this one table.
        /// </summary>
        private static readonly Tier[] Tiers =
        {
            new Tier(1, 1, 1, 1000, 50),
            new Tier(2, 3, 2, 800, 40),
            new Tier(3, 10, 2, 600, 30),
            new Tier(4, 30, 3, 400, 20),
            new Tier(5, 100, 3, 300, 15),
            new Tier(6, 300, 4, 200, 10),
            new Tier(7, 1000, 4, 150, 5),
            new Tier(8, int.MaxValue, 5, 100, 2),
        };

        /// <summary>season_dan of a user with no score in the current season (SeasonDan.Null).</summary>
        private const int NoDan = -1;

        /// <summary>Rank sent for a current user who is not in the season list (shown as "-").</summary>
        private const int Unranked = 99999;

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private readonly object gate = new object();
        private readonly List<User> users = new List<User>();
        private HttpListener listener;
        private DateTime startTime;
        private int season = 1;

        /// <summary>
        /// port 0 picks a free loopback port (read it back from Port once started).
        /// </summary>
        public Server(int port, double seasonSeconds)
        {
            Port = port;
            SeasonSeconds = seasonSeconds;
        }

        public int Port { get; private set; }

        public double SeasonSeconds { get; private set; }

        /// <summary>The server address to give NetworkHelper, e.g. "http://127.0.0.1:8090/".</summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public void Start()
        {
            if (Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            startTime = DateTime.UtcNow;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(OnContext, listener);
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListener current = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = current.EndGetContext(result);
                current.BeginGetContext(OnContext, current);
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.WriteLine("RankServer: " + e.Message);
                Write(context, 500, Fail());
            }
        }

        private void Handle(HttpListenerContext context)
        {
            NameValueCollection form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
            string path = context.Request.Url.AbsolutePath.Trim('/');
            int status;
            object answer;
            lock (gate)
            {
                AdvanceSeason();
                answer = Answer(path, form, out status);
            }
            Console.WriteLine("RankServer: /" + path + " uid=" + form["uid"] + " -> " + status);
            Write(context, status, answer);
        }

        private object Answer(string path, NameValueCollection form, out int status)
        {
            status = 200;
            if (path == "create")
            {
                return Create(form, out status);
            }
            if (path == "season_reward_rule")
            {
                Dictionary<string, object> rule = new Dictionary<string, object>();
                foreach (Tier tier in Tiers)
                {
                    rule[tier.Id.ToString()] = JsonSerializer.Serialize(new Dictionary<string, object>
                    {
                        { "season_coin", tier.Coin }, { "season_key", tier.Key }, { "did", tier.Dan }
                    }, JsonOptions);
                }
                return rule;
            }
            if (path != "update" && path != "top" && path != "season" && path != "reward" && path != "season_reward")
            {
                status = 404;
                return Fail();
            }
            User user = FindUser(form);
            if (user == null)
            {
                status = 401;
                return Fail();
            }
            switch (path)
            {
                case "update":
                    return Update(user, form);
                case "top":
                    return List(user, Count(form), false);
                case "season":
                    return List(user, Count(form), true);
                case "reward":
                    if (!user.ReSign)
                    {
                        return Fail();
                    }
                    user.ReSign = false;
                    user.ReCoin = 0;
                    user.ReKey = 0;
                    return new Dictionary<string, object> { { "result", "success" } };
                default:
                    if (!user.SeasonSign)
                    {
                        status = 400;
                        return Fail();
                    }
                    user.SeasonSign = false;
                    return new Dictionary<string, object>
                    {
                        { "season_coin", user.SeasonCoin }, { "season_key", user.SeasonKey }, { "season_dan", user.SeasonDan }
                    };
            }
        }

        private object Create(NameValueCollection form, out int status)
        {
            status = 200;
            string uid = form["uid"];
            string nickname = form["nickname"];
            if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(form["userpw"]) || string.IsNullOrEmpty(nickname))
            {
                status = 400;
                return Fail();
            }
            User user = users.FirstOrDefault(u => u.Uid == uid);
            if (user == null)
            {
                user = new User { Uid = uid, Password = form["userpw"], Order = users.Count, SeasonNumber = season };
                users.Add(user);
            }
            else if (user.Password != form["userpw"])
            {
                status = 401;
                return Fail();
            }
            user.Nickname = nickname;
            user.Avatar = ParseInt(form["avatar"], user.Avatar);
            user.Score = Math.Max(user.Score, ParseInt(form["score"], 0));
            return new Dictionary<string, object> { { "result", "success" } };
        }

        /// <summary>
        /// Keeps the best score sent, and the season score when it is for the current season; answers
        /// the profile.
        /// </summary>
        private object Update(User user, NameValueCollection form)
        {
            user.Avatar = ParseInt(form["avatar"], user.Avatar);
            user.Score = Math.Max(user.Score, ParseInt(form["score"], 0));
            if (ParseInt(form["season_number"], 0) == season)
            {
                if (user.SeasonNumber != season)
                {
                    user.SeasonNumber = season;
                    user.SeasonScore = 0;
                }
                user.SeasonScore = Math.Max(user.SeasonScore, ParseInt(form["season_score"], 0));
            }
            int highRank = HighRanking().IndexOf(user) + 1;
            Tier highTier = RewardTier(user, highRank, false);
            double elapsed = (DateTime.UtcNow - startTime).TotalSeconds;
            int restTime = (int)Math.Ceiling(season * SeasonSeconds - elapsed);
            return new Dictionary<string, object>
            {
                { "hight_rank", highRank },
                { "nickname", user.Nickname },
                { "score", user.Score },
                { "user_count", users.Count },
                { "avatar", user.Avatar },
                { "season_number", season },
                { "season_score", CurrentSeasonScore(user) },
                { "season_dan", user.SeasonSign ? user.SeasonDan : LiveDan(user) },
                { "season_sign", user.SeasonSign },
                { "restTime", Math.Max(0, restTime) },
                { "re_sign", user.ReSign },
                { "re_coin", user.ReSign ? user.ReCoin : (highTier == null ? 0 : highTier.Coin) },
                { "re_key", user.ReSign ? user.ReKey : (highTier == null ? 0 : highTier.Key) },
            };
        }

        /// <summary>
        /// {"0": row, "1": row, ...}: the first count users by score (or by season score among this
        /// season's players), then the asking user with under_rank true if not among them.
        /// </summary>
        private object List(User current, int count, bool bySeason)
        {
            List<User> ranking = bySeason ? SeasonRanking() : HighRanking();
            Dictionary<string, object> rows = new Dictionary<string, object>();
            for (int i = 0; i < ranking.Count && i < count; i++)
            {
                rows[rows.Count.ToString()] = Row(ranking[i], i + 1, ranking[i] == current, false, bySeason);
            }
            int index = ranking.IndexOf(current);
            if (index < 0 || index >= count)
            {
                rows[rows.Count.ToString()] = Row(current, index < 0 ? Unranked : index + 1, true, true, bySeason);
            }
            return rows;
        }

        private Dictionary<string, object> Row(User user, int rank, bool isCurrent, bool underRank, bool bySeason)
        {
            Tier tier = RewardTier(user, rank, bySeason);
            return new Dictionary<string, object>
            {
                { "is_current_user", isCurrent },
                { "nickname", user.Nickname },
                { "avatar", user.Avatar },
                { "score", user.Score },
                { "season_score", CurrentSeasonScore(user) },
                { "rank", rank },
                { "re_coin", tier == null ? 0 : tier.Coin },
                { "re_key", tier == null ? 0 : tier.Key },
                { "season_dan", LiveDan(user) },
                { "under_rank", underRank },
            };
        }

        /// <summary>
        /// Ends every season whose time is over: rewards by high-score rank for everyone with a
        /// score, and by season tier for that season's players, whose season scores then start over.
        /// </summary>
        private void AdvanceSeason()
        {
            int now = 1 + (int)Math.Floor((DateTime.UtcNow - startTime).TotalSeconds / SeasonSeconds);
            while (season < now)
            {
                List<User> high = HighRanking();
                for (int i = 0; i < high.Count; i++)
                {
                    if (high[i].Score <= 0)
                    {
                        continue;
                    }
                    Tier tier = TierOf(i + 1);
                    high[i].ReSign = true;
                    high[i].ReCoin = tier.Coin;
                    high[i].ReKey = tier.Key;
                }
                List<User> players = SeasonRanking();
                for (int i = 0; i < players.Count; i++)
                {
                    Tier tier = TierOf(i + 1);
                    players[i].SeasonSign = true;
                    players[i].SeasonDan = tier.Dan;
                    players[i].SeasonCoin = tier.Coin;
                    players[i].SeasonKey = tier.Key;
                }
                season++;
            }
        }

        private List<User> HighRanking()
        {
            return users.OrderByDescending(u => u.Score).ThenBy(u => u.Order).ToList();
        }

        private List<User> SeasonRanking()
        {
            return users.Where(u => CurrentSeasonScore(u) > 0)
                .OrderByDescending(u => u.SeasonScore).ThenBy(u => u.Order).ToList();
        }

        private int CurrentSeasonScore(User user)
        {
            return user.SeasonNumber == season ? user.SeasonScore : 0;
        }

        private int LiveDan(User user)
        {
            int index = SeasonRanking().IndexOf(user);
            return index < 0 ? NoDan : TierOf(index + 1).Dan;
        }

        /// <summary>
        /// The tier whose reward this place earns when the season ends (shown on rows and in the
        /// profile): by high-score rank for a user with a score, by season rank for a season player.
        /// </summary>
        private Tier RewardTier(User user, int rank, bool bySeason)
        {
            bool earns = bySeason ? CurrentSeasonScore(user) > 0 : user.Score > 0;
            return earns && rank != Unranked ? TierOf(rank) : null;
        }

        private static Tier TierOf(int rank)
        {
            return Tiers.First(t => rank <= t.MaxRank);
        }

        private User FindUser(NameValueCollection form)
        {
            return users.FirstOrDefault(u => u.Uid == form["uid"] && u.Password == form["userpw"]);
        }

        private static int Count(NameValueCollection form)
        {
            return Math.Max(0, ParseInt(form["count"], 10));
        }

        private static int ParseInt(string text, int fallback)
        {
            int value;
            return int.TryParse(text, out value) ? value : fallback;
        }

        private static Dictionary<string, object> Fail()
        {
            return new Dictionary<string, object> { { "result", "fail" } };
        }

        private static void Write(HttpListenerContext context, int status, object answer)
        {
            byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, JsonOptions));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private sealed class Tier
        {
            public Tier(int id, int maxRank, int dan, int coin, int key)
            {
                Id = id;
                MaxRank = maxRank;
                Dan = dan;
                Coin = coin;
                Key = key;
            }

            public int Id { get; private set; }
            public int MaxRank { get; private set; }
            public int Dan { get; private set; }
            public int Coin { get; private set; }
            public int Key { get; private set; }
        }

        private sealed class User
        {
            public string Uid;
            public string Password;
            public string Nickname;
            public int Avatar;
            public int Score;
            public int Order;
            public int SeasonNumber;
            public int SeasonScore;
            public bool ReSign;
            public int ReCoin;
            public int ReKey;
            public bool SeasonSign;
            public int SeasonDan;
            public int SeasonCoin;
            public int SeasonKey;
        }
    }
}
