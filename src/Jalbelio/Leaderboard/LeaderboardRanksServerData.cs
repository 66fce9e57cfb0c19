using System.Collections.Generic;
using SimpleJSON;

namespace Jalbelio.Leaderboard
{
	/// <summary>
	/// A leaderboard's ranks as the server answers them: the current version, every place in order
	/// ("ranks"), and the user's place, points and reward in the last finished version
	/// ("last_version", absent when the user had no place in it). Keeps the first place and the
	/// four places around the user that a rank modal shows.
	/// </summary>
	public class LeaderboardRanksServerData
	{
		public LeaderboardTypes.Types type;
		public List<LeaderboardRanksRow> allRanks = new List<LeaderboardRanksRow>();
		public List<LeaderboardRanksRow> modalRanks4 = new List<LeaderboardRanksRow>();
		public LeaderboardRanksRow leaderboardFirstPlace;
		public LeaderboardRanksRow userRow;

		protected int currentVersion;
		protected JSONNode lastVersion;

		public LeaderboardRanksServerData(LeaderboardTypes.Types type, JSONNode json)
		{
			this.type = type;
			currentVersion = Int(json, "version");
			lastVersion = json["last_version"];
			JSONArray ranks = json["ranks"] != null ? json["ranks"].AsArray : null;
			if (ranks != null)
			{
				foreach (JSONNode node in ranks.Childs)
				{
					LeaderboardRanksRow row = new LeaderboardRanksRow(node);
					allRanks.Add(row);
					if (row.isUser)
					{
						userRow = row;
					}
				}
			}
			leaderboardFirstPlace = allRanks.Count > 0 ? allRanks[0] : null;
			SelectModalRanks(ShownAroundUser());
		}

		/// <summary>
		/// The places the rank modal may show around the user.
		/// </summary>
		protected virtual List<LeaderboardRanksRow> ShownAroundUser()
		{
			return allRanks;
		}

		/// <summary>
		/// Up to four places of rows in a row, the user's among them.
		/// </summary>
		protected void SelectModalRanks(List<LeaderboardRanksRow> rows)
		{
			int at = userRow != null ? rows.IndexOf(userRow) : 0;
			int first = System.Math.Max(0, System.Math.Min(at - 1, rows.Count - 4));
			modalRanks4 = rows.GetRange(first, System.Math.Min(4, rows.Count - first));
		}

		public IEnumerable<LeaderboardRanksRow> GetRanksRowsFromAll()
		{
			return allRanks;
		}

		public int GetCurrentVersion()
		{
			return currentVersion;
		}

		public bool HasLastVersionData()
		{
			return lastVersion != null && Int(lastVersion, "version") > 0;
		}

		public int GetLastVersionVersion()
		{
			return Int(lastVersion, "version");
		}

		public int GetLastVersionRank()
		{
			return Int(lastVersion, "rank");
		}

		public int GetLastVersionPoints()
		{
			return Int(lastVersion, "points");
		}

		public int GetLastVersionReward()
		{
			return Int(lastVersion, "reward");
		}

		/// <summary>
		/// The number under the key; 0 when there is none.
		/// </summary>
		public static int Int(JSONNode json, string key)
		{
			return json != null && json[key] != null ? json[key].AsInt : 0;
		}
	}
}
