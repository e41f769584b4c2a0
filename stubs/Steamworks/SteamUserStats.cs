// Stand-in for the Steam service as Steamworks.NET's SteamUserStats, SteamUser, SteamFriends and
// SteamUtils reach it: one local user; achievements and leaderboards kept in steam.json in the save
// folder (Application.persistentDataPath). Leaderboards hold only what was uploaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		sealed class Entry
		{
			public ulong User { get; set; }
			public int Score { get; set; }
		}

		sealed class Board
		{
			public string Name { get; set; }
			public ELeaderboardSortMethod Sort { get; set; }
			public List<Entry> Entries { get; set; } = new List<Entry>();
		}

		sealed class Service
		{
			public List<string> Achievements { get; set; } = new List<string>();
			public List<Board> Leaderboards { get; set; } = new List<Board>();
		}

		static string loadedPath;
		static Service stored;
		static HashSet<string> achievements;
		static readonly Dictionary<ulong, LeaderboardEntry_t[]> downloads = new Dictionary<ulong, LeaderboardEntry_t[]>();

		static string FilePath => Path.Combine(Application.persistentDataPath, "steam.json");

		static Service State
		{
			get
			{
				if (loadedPath != FilePath)
				{
					loadedPath = FilePath;
					stored = File.Exists(loadedPath) ? JsonSerializer.Deserialize<Service>(File.ReadAllText(loadedPath)) : new Service();
					achievements = new HashSet<string>(stored.Achievements);
				}
				return stored;
			}
		}

		/// <summary>Achievements as set or cleared; StoreStats stores them.</summary>
		static HashSet<string> Achieved
		{
			get
			{
				_ = State;
				return achievements;
			}
		}

		internal static void Unload()
		{
			loadedPath = null;
			downloads.Clear();
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
			File.WriteAllText(loadedPath, JsonSerializer.Serialize(stored));
		}

		/// <summary>
		/// Any name counts as an achievement here and the call always returns true, while
		/// Steamworks.NET returns false for a name that the game's app does not define.
		/// </summary>
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = Achieved.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			Achieved.Add(pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			Achieved.Remove(pchName);
			return true;
		}

		/// <summary>
		/// Writes steam.json at once and sends no UserStatsStored_t callback, while
		/// Steamworks.NET's StoreStats posts one when the store finishes.
		/// </summary>
		public static bool StoreStats()
		{
			State.Achievements = Achieved.OrderBy(a => a).ToList();
			Save();
			return true;
		}

		static Board Find(string name, ELeaderboardSortMethod sort)
		{
			List<Board> boards = State.Leaderboards;
			Board board = boards.FirstOrDefault(b => b.Name == name);
			if (board == null)
			{
				board = new Board { Name = name, Sort = sort };
				boards.Add(board);
				Save();
			}
			return board;
		}

		static SteamAPICall_t Found(Board board) => SteamAPI.Answer(new LeaderboardFindResult_t
		{
			m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)State.Leaderboards.IndexOf(board) + 1),
			m_bLeaderboardFound = 1
		});

		/// <summary>The game's boards were set up on the service: finding one that no score has reached yet creates it, empty.</summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) =>
			Found(Find(pchLeaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending));

		/// <summary>
		/// The display type is ignored in this stub.
		/// </summary>
		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType) =>
			Found(Find(pchLeaderboardName, eLeaderboardSortMethod));

		static Board BoardOf(SteamLeaderboard_t handle)
		{
			ulong index = handle.m_SteamLeaderboard;
			return index >= 1 && index <= (ulong)State.Leaderboards.Count ? State.Leaderboards[(int)index - 1] : null;
		}

		/// <summary>Entries of a board in rank order: best score first, earlier upload first on a tie.</summary>
		static List<Entry> Ranked(Board board) =>
			(board.Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending
				? board.Entries.OrderBy(e => e.Score)
				: board.Entries.OrderByDescending(e => e.Score)).ToList();

		/// <summary>
		/// The score details are ignored here, while Steamworks.NET stores them with the entry.
		/// </summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			Board board = BoardOf(hSteamLeaderboard);
			if (board == null) return SteamAPI.Answer(new LeaderboardScoreUploaded_t { m_bSuccess = 0 });

			ulong user = SteamUser.GetSteamID().m_SteamID;
			Entry entry = board.Entries.FirstOrDefault(e => e.User == user);
			if (entry == null)
			{
				board.Entries.Add(new Entry { User = user, Score = nScore });
			}
			else if (eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
				|| (board.Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < entry.Score : nScore > entry.Score))
			{
				entry.Score = nScore;
			}
			Save();
			return SteamAPI.Answer(new LeaderboardScoreUploaded_t { m_bSuccess = 1 });
		}

		/// <summary>Global: ranks nRangeStart..nRangeEnd; around user: ranks relative to the user's
		/// (none when the user has no score); friends: the user and friends (the user has none).</summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			Board board = BoardOf(hSteamLeaderboard);
			List<Entry> ranked = board == null ? new List<Entry>() : Ranked(board);
			ulong user = SteamUser.GetSteamID().m_SteamID;
			int userRank = ranked.FindIndex(e => e.User == user) + 1;
			IEnumerable<LeaderboardEntry_t> entries = ranked.Select((e, i) => new LeaderboardEntry_t
			{
				m_steamIDUser = new CSteamID(e.User),
				m_nGlobalRank = i + 1,
				m_nScore = e.Score
			});
			if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal)
				entries = entries.Where(e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd);
			else if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
				entries = entries.Where(e => userRank > 0 && e.m_nGlobalRank >= userRank + nRangeStart && e.m_nGlobalRank <= userRank + nRangeEnd);
			else
				entries = entries.Where(e => e.m_steamIDUser.m_SteamID == user);

			ulong handle = (ulong)downloads.Count + 1;
			downloads[handle] = entries.ToArray();
			return SteamAPI.Answer(new LeaderboardScoresDownloaded_t
			{
				m_hSteamLeaderboard = hSteamLeaderboard,
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle),
				m_cEntryCount = downloads[handle].Length
			});
		}

		/// <summary>
		/// pDetails is left untouched here, while Steamworks.NET fills it with the entry's stored
		/// details.
		/// </summary>
		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = default;
			if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out LeaderboardEntry_t[] entries) || index < 0 || index >= entries.Length) return false;
			pLeaderboardEntry = entries[index];
			return true;
		}
	}

	public static class SteamUser
	{
		/// <summary>
		/// A fixed ID whatever account is in use, where Steamworks.NET gives the logged-in user's.
		/// </summary>
		public static CSteamID GetSteamID() => new CSteamID(76561197960265729UL);
	}

	public static class SteamFriends
	{
		/// <summary>The local user's name is the machine's user name; no other user is known.</summary>
		public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
			steamIDFriend == SteamUser.GetSteamID() ? (string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName) : string.Empty;
	}

	public static class SteamUtils
	{
		/// <summary>
		/// Reads the machine's clock, where Steamworks.NET gives the time from Steam's servers.
		/// </summary>
		public static uint GetServerRealTime() => (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
