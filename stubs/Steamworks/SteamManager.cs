// Stand-in for Steamworks.NET's SteamManager (the game's copy adds clearAchievements): Steam is
// initialised; its Update pumps SteamAPI.RunCallbacks. Made on first use when no scene holds one.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	internal static SteamManager instance;

	public bool clearAchievements;

	public static SteamManager s_instance
	{
		get
		{
			if (instance == null) instance = new GameObject("SteamManager").AddComponent<SteamManager>();
			return instance;
		}
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		SteamAPI.RunCallbacks();
	}
}
