// Stand-in for Steamworks.NET's handle, result and enum types (only those and the fields the game uses).
namespace Steamworks
{
	public struct CSteamID
	{
		public ulong m_SteamID;

		public CSteamID(ulong id) { m_SteamID = id; }

		public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;
		public static bool operator !=(CSteamID a, CSteamID b) => a.m_SteamID != b.m_SteamID;
		public override bool Equals(object other) => other is CSteamID id && id == this;
		public override int GetHashCode() => m_SteamID.GetHashCode();
		public override string ToString() => m_SteamID.ToString();
	}

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;

		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;

		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
	}

	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal,
		k_ELeaderboardDataRequestGlobalAroundUser,
		k_ELeaderboardDataRequestFriends
	}

	/// <summary>
	/// Here the first member is 0, while in Steamworks.NET this enum, like
	/// ELeaderboardUploadScoreMethod and ELeaderboardDisplayType, starts with a None member at 0,
	/// so Ascending is 1 and Descending 2.
	/// </summary>
	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodAscending,
		k_ELeaderboardSortMethodDescending
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNumeric
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodKeepBest,
		k_ELeaderboardUploadScoreMethodForceUpdate
	}
}
