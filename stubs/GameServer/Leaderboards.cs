// Stand-in for the game server's leaderboards (routes UserData, Ranks, MoveToLdb, DeleteUser under
// /leaderboard/v<n>/): per game it keeps the users it was sent (by their ldb_id) and, per leaderboard
// type, the current version's points and the last finished version's places, in
// server_leaderboards.json in the data folder (Application.persistentDataPath), read and written on
// each request so that it can be looked at and edited. A version lasts a day for a daily type and a
// week for the others from its "started" time (Unix seconds); once over, its users with points are
// ranked by points into "last" with the reward of their place ("rewards", by default 10, 5, 3 for the
// first three places, 0 below), and a new version starts with no points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static class Leaderboards
	{
		public class Store
		{
			public Dictionary<string, GameData> games = new Dictionary<string, GameData>();
		}

		public class GameData
		{
			public Dictionary<string, User> users = new Dictionary<string, User>();
			public Dictionary<string, Board> boards = new Dictionary<string, Board>();
		}

		public class User
		{
			public string name = "";
			public string fbid = "";
			public string ldb;
			/// <summary>The place and points of the user's previous ranks answer.</summary>
			public int shownRank;
			public int shownPoints;
		}

		public class Board
		{
			public int version = 1;
			public long started;
			public int[] rewards = { 10, 5, 3 };
			public Dictionary<string, int> points = new Dictionary<string, int>();
			public LastVersion last;
		}

		public class LastVersion
		{
			public int version;
			public List<Place> places = new List<Place>();
		}

		public class Place
		{
			public string id;
			public int rank;
			public int points;
			public int reward;
		}

		static readonly object fileLock = new object();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions() { IncludeFields = true, WriteIndented = true };

		public static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "server_leaderboards.json"); } }

		public static void AddRoutes(LocalServer server)
		{
			server.Route("/UserData", r => WithGame(r, UserData));
			server.Route("/Ranks", r => WithGame(r, Ranks));
			server.Route("/MoveToLdb", r => WithGame(r, MoveToLdb));
			server.Route("/DeleteUser", r => WithGame(r, DeleteUser));
		}

		static LocalServer.Answer WithGame(LocalServer.Request request, Func<LocalServer.Request, GameData, string, LocalServer.Answer> handler)
		{
			string game = request.Field("game");
			string id = request.Field("ldb_id") ?? (request.headers.ContainsKey("ldb_id") ? request.headers["ldb_id"] : null);
			if (string.IsNullOrEmpty(game) || string.IsNullOrEmpty(id))
			{
				return new LocalServer.Answer(400, new { error = "missing game or ldb_id" });
			}
			lock (fileLock)
			{
				Store store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
				GameData data;
				if (!store.games.TryGetValue(game, out data))
				{
					store.games[game] = data = new GameData();
				}
				LocalServer.Answer answer = handler(request, data, id);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
				return answer;
			}
		}

		static LocalServer.Answer UserData(LocalServer.Request request, GameData data, string id)
		{
			User user;
			if (!data.users.TryGetValue(id, out user))
			{
				data.users[id] = user = new User();
			}
			user.name = request.Field("name") ?? user.name;
			user.fbid = request.Field("fbid") ?? user.fbid;
			return new LocalServer.Answer(200, new { ldb_id = id, name = user.name });
		}

		static LocalServer.Answer Ranks(LocalServer.Request request, GameData data, string id)
		{
			User user;
			string type = request.Field("type");
			int gain, absolute;
			if (!data.users.TryGetValue(id, out user))
			{
				return new LocalServer.Answer(404, new { error = "unknown user " + id });
			}
			if (string.IsNullOrEmpty(type) || !int.TryParse(request.Field("points") ?? "0", out gain))
			{
				return new LocalServer.Answer(400, new { error = "missing type or bad points" });
			}
			Board board = BoardOf(data, type);
			int points;
			board.points.TryGetValue(id, out points);
			board.points[id] = int.TryParse(request.Field("points_absolute"), out absolute) ? absolute : points + gain;
			user.ldb = user.ldb ?? type;

			List<object> rows = new List<object>();
			int userRank = 0;
			foreach (KeyValuePair<string, int> entry in Ranked(board.points))
			{
				int rank = rows.Count + 1;
				User other;
				data.users.TryGetValue(entry.Key, out other);
				other = other ?? new User();
				rows.Add(new { rank = rank, old_rank = other.shownRank, points = entry.Value, old_points = other.shownPoints, name = other.name, fbid = other.fbid, me = entry.Key == id, reward = Reward(board, rank) });
				if (entry.Key == id)
				{
					userRank = rank;
				}
			}
			user.shownRank = userRank;
			user.shownPoints = board.points[id];
			Place last = board.last != null ? board.last.places.Find(p => p.id == id) : null;
			object lastVersion = last == null ? null : new { version = board.last.version, rank = last.rank, points = last.points, reward = last.reward };
			return new LocalServer.Answer(200, new { version = board.version, rank = userRank, points = board.points[id], ranks = rows, last_version = lastVersion });
		}

		static LocalServer.Answer MoveToLdb(LocalServer.Request request, GameData data, string id)
		{
			string ldb = request.Field("ldb");
			if (string.IsNullOrEmpty(ldb) || !data.users.ContainsKey(id))
			{
				return new LocalServer.Answer(400, new { error = "missing ldb or unknown user" });
			}
			foreach (KeyValuePair<string, Board> board in data.boards)
			{
				board.Value.points.Remove(id);
			}
			BoardOf(data, ldb).points[id] = 0;
			data.users[id].ldb = ldb;
			data.users[id].shownRank = data.users[id].shownPoints = 0;
			return new LocalServer.Answer(200, new { ldb_id = id, ldb = ldb });
		}

		static LocalServer.Answer DeleteUser(LocalServer.Request request, GameData data, string id)
		{
			bool known = data.users.Remove(id);
			foreach (Board board in data.boards.Values)
			{
				board.points.Remove(id);
			}
			return new LocalServer.Answer(200, new { ldb_id = id, deleted = known });
		}

		/// <summary>
		/// The type's board, its version rolled on to now: a finished version's users with points
		/// become its places.
		/// </summary>
		static Board BoardOf(GameData data, string type)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			long period = type.Contains("daily") ? 86400 : 7 * 86400;
			Board board;
			if (!data.boards.TryGetValue(type, out board))
			{
				data.boards[type] = board = new Board() { started = now };
			}
			if (now >= board.started + period)
			{
				long versions = (now - board.started) / period;
				LastVersion last = new LastVersion() { version = board.version };
				foreach (KeyValuePair<string, int> entry in Ranked(board.points).Where(e => e.Value > 0))
				{
					int rank = last.places.Count + 1;
					last.places.Add(new Place() { id = entry.Key, rank = rank, points = entry.Value, reward = Reward(board, rank) });
				}
				board.last = last;
				board.version += (int)versions;
				board.started += versions * period;
				board.points.Clear();
				foreach (User user in data.users.Values)
				{
					user.shownRank = user.shownPoints = 0;
				}
			}
			return board;
		}

		static IEnumerable<KeyValuePair<string, int>> Ranked(Dictionary<string, int> points)
		{
			return points.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal);
		}

		static int Reward(Board board, int rank)
		{
			return rank >= 1 && rank <= board.rewards.Length ? board.rewards[rank - 1] : 0;
		}
	}
}
