/*
 * Browses Steam leaderboards for the survival modes. Start chooses a board from the saved survival
 * mode and starts the LoadLeaderboard coroutine, which asks Steam to find the board by name and
 * waits until OnLeaderboardFindResult clears waitForData. Entries are then requested, and
 * OnLeaderboardScoresDownloaded rebuilds the rows. The waitForData flag is shared by all of these
 * steps: it is true while a request is pending, makes the button handlers ignore input, and drives
 * the hourglass. The mode, filter and page buttons change the board name, the request type or the
 * entry range, and then request again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using I2.Loc;
using Rewired;
using Steamworks;

public class ScriptMainLeaderboards : MonoBehaviour {
	
	public Scrollbar scrollBar;
	
	public RectTransform rectContent;
	public GameObject prefabEntry;
	public GameObject hourglass;
	
	public Localize locLeaderboardName;
	public Localize locLeaderboardFilter;
	public Localize locLeaderboardTimePeriod;
	
	/// <summary>
	/// This is the handle of the board that was found; it is replaced after each successful find
	/// and used by every download.
	/// </summary>
	private SteamLeaderboard_t m_SteamLeaderboard;
	private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;
	
	/// <summary>
	/// Created in OnEnable, which Unity runs before Start, so both are ready before the first
	/// request is set on them.
	/// </summary>
	private CallResult<LeaderboardFindResult_t> OnLeaderboardFindResultCallResult;
	private CallResult<LeaderboardScoresDownloaded_t> OnLeaderboardScoresDownloadedCallResult;
	
	/// <summary>
	/// Ranks are 1-based, which is why paging starts at 1.
	/// </summary>
	private int pageStart = 1;
	private int pageMax = 20;
	private ELeaderboardDataRequest enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
	private string mainName;
	/// <summary>
	/// This is the number of rows per page: 10 for the around-user view and pageMax otherwise. It
	/// also caps how many downloaded entries are shown.
	/// </summary>
	private int pageSize;
	private List<ScriptEntry> scriptEntry = new List<ScriptEntry>();

	private bool waitForData;
	private bool leaderboardFound;
	
	void Awake () {
		
		// An object tagged "Button Arrow" with a Button must exist in the scene, or this line
		// fails.
		GameObject.FindGameObjectWithTag("Button Arrow").GetComponent<Button>().onClick.AddListener(() => {ButtonEscape();});
		
	}
	
	private void OnEnable () {
		OnLeaderboardFindResultCallResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		OnLeaderboardScoresDownloadedCallResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
	}
	
	void Start () {
		
		AudioManager.audioManager.Play("music leaderboards",1f,false,false,0, 0);
		// The term is set before the platform check so that the title has a value even when Steam
		// is not the API.
		locLeaderboardName.SetTerm("survival normal");
		
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (PlayerSave.survivalMode == EnumSurvivalMode.Normal){mainName = "Survival Normal";locLeaderboardName.SetTerm("survival normal");}
			if (PlayerSave.survivalMode == EnumSurvivalMode.Blind){mainName = "Survival Blind";locLeaderboardName.SetTerm("survival blind");}
			if (PlayerSave.survivalMode == EnumSurvivalMode.Coop){mainName = "Survival Coop";locLeaderboardName.SetTerm("survival coop");}
			if (PlayerSave.survivalMode == EnumSurvivalMode.CoopBlind){mainName = "Survival Coop Blind";locLeaderboardName.SetTerm("survival coop blind");}
			if (PlayerSave.survivalMode == EnumSurvivalMode.Luca){mainName = "Survival Luca";locLeaderboardName.SetTerm("survival luca");}
			if (PlayerSave.survivalMode == EnumSurvivalMode.Baby){mainName = "Survival Baby";locLeaderboardName.SetTerm("survival baby");}
			StartCoroutine("LoadLeaderboard");
		}

		// The scene is marked prepared on every platform, whether or not a board is loading.
		GameControl.control.scenePrepared = true;
		
	}

	void Update () {
		
		if (!GameControl.control.optionSettings.resizingScreen){
			// This flag is consumed for one frame, so input on the frame a customize panel closes
			// is ignored.
			if (PlayGlobal.customizePanelClosed){
				PlayGlobal.customizePanelClosed = false;
			} else {
				if (GameControl.control.specialApi == EnumSpecialApi.Steam){
					// Gamepad shortcuts only apply when input comes from a non-Steam platform
					// while the Steam API is active.
					if (GameControl.control.inputInControl != EnumPlatform.Steam){
						if (GameControl.control.player1.GetButtonDown("UI Button Up")){ButtonTower();}
						if (GameControl.control.player1.GetButtonDown("UI Trigger Left")){ButtonPageLeft();}
						if (GameControl.control.player1.GetButtonDown("UI Trigger Right")){ButtonPageRight();}
						if (GameControl.control.player1.GetButtonDown("UI Bumper Left")){ButtonLeaderBoardLeft();}
						if (GameControl.control.player1.GetButtonDown("UI Bumper Right")){ButtonLeaderBoardRight();}
						if (GameControl.control.player1.GetButtonDown("UI Left")){ButtonFilterLeft();}
						if (GameControl.control.player1.GetButtonDown("UI Right")){ButtonFilterRight();}
						if (Input.GetAxis("Mouse Wheel") != 0){
							// Scrolling the wheel down raises the scrollbar value by 0.05 on each
							// frame the wheel is turned.
							if (Input.GetAxis("Mouse Wheel") < 0){scrollBar.value += 0.05f;}
							if (Input.GetAxis("Mouse Wheel") > 0){scrollBar.value -= 0.05f;}
						}
						// Held up or down moves the scrollbar by one full unit per second.
						if (GameControl.control.player1.GetButton("UI Up")){scrollBar.value += Time.deltaTime;}
						else if (GameControl.control.player1.GetButton("UI Down")){scrollBar.value -= Time.deltaTime;}
					}
				}
				GameControl.control.EscapeOptions(ButtonEscape);
			}
		}
		
		// The hourglass simply mirrors whether a request is pending.
		if (waitForData){
			hourglass.SetActive(true);
		} else {
			hourglass.SetActive(false);
		}
		
	}
	
	public void ButtonLeaderBoardLeft(){
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (!waitForData){
				// Cycles the boards backwards: normal, coop blind, coop, baby, luca, blind, then
				// back to normal. Any unknown term resets to normal.
				if (locLeaderboardName.Term == "survival normal"){locLeaderboardName.SetTerm("survival coop blind");mainName = "Survival Coop Blind";}
				else if (locLeaderboardName.Term == "survival coop blind"){locLeaderboardName.SetTerm("survival coop");mainName = "Survival Coop";}
				else if (locLeaderboardName.Term == "survival coop"){locLeaderboardName.SetTerm("survival baby");mainName = "Survival Baby";}
				else if (locLeaderboardName.Term == "survival baby"){locLeaderboardName.SetTerm("survival luca");mainName = "Survival Luca";}
				else if (locLeaderboardName.Term == "survival luca"){locLeaderboardName.SetTerm("survival blind");mainName = "Survival Blind";}
				else {locLeaderboardName.SetTerm("survival normal");mainName = "Survival Normal";}
				StartCoroutine("LoadLeaderboard");
			}
		}
	}
	
	public void ButtonLeaderBoardRight(){
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (!waitForData){
				// Cycles the boards forwards: normal, blind, luca, baby, coop, coop blind, then
				// back to normal. This is the exact reverse of the left order.
				if (locLeaderboardName.Term == "survival normal"){locLeaderboardName.SetTerm("survival blind");mainName = "Survival Blind";}
				else if (locLeaderboardName.Term == "survival blind"){locLeaderboardName.SetTerm("survival luca");mainName = "Survival Luca";}
				else if (locLeaderboardName.Term == "survival luca"){locLeaderboardName.SetTerm("survival baby");mainName = "Survival Baby";}
				else if (locLeaderboardName.Term == "survival baby"){locLeaderboardName.SetTerm("survival coop");mainName = "Survival Coop";}
				else if (locLeaderboardName.Term == "survival coop"){locLeaderboardName.SetTerm("survival coop blind");mainName = "Survival Coop Blind";}
				else {locLeaderboardName.SetTerm("survival normal");mainName = "Survival Normal";}
				StartCoroutine("LoadLeaderboard");
			}
		}
	}
	
	public void ButtonFilterLeft(){
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (!waitForData){
				// Order going left: global, then friends, then around user, then global again.
				if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal){enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;}
				else if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends){enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;}
				else {enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;}
				NewFilter();
			}
		}
	}
	
	public void ButtonFilterRight(){
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (!waitForData){
				// Order going right: global, then around user, then friends, then global again.
				if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal){enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;}
				else if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser){enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;}
				else {enumFilter = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;}
				NewFilter();
			}
		}
	}
	
	/// <summary>
	/// Resets to the first page and requests entries for the current filter, then updates the
	/// filter label.
	/// </summary>
	void NewFilter(){
		waitForData = true;
		pageStart = 1;
		SteamAPICall_t handle;
		// The around-user view asks for entries 4 above to 5 below the user's own rank with 10
		// rows per page. Other views ask for ranks 1 to 21 with pageMax rows; the extra entry is
		// dropped later by the pageSize cap.
		if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser){pageSize = 10;handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, enumFilter, -4, 5);}
		else {pageSize = pageMax;handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, enumFilter, pageStart, pageStart + pageSize);}
		OnLeaderboardScoresDownloadedCallResult.Set(handle);
		if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends){locLeaderboardFilter.SetTerm("friends");}
		else if (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal){locLeaderboardFilter.SetTerm("global");}
		else {locLeaderboardFilter.SetTerm("you");}
	}
	
	public void ButtonPageLeft(){
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (!waitForData){
				// Global and friends views only page back if the new start stays at rank 1 or
				// above: from 21 to 1 is allowed, from 1 to -19 is not. The around-user view
				// always pages, because its range is relative to the user and may go negative.
				if (((enumFilter != ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser) && (pageStart - pageSize >= 1)) || (enumFilter == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)){
					pageStart -= pageSize;
					NewPage();
				}
			}
		}
	}
	
	public void ButtonPageRight(){
		if (GameControl.control.specialApi == EnumSpecialApi.Steam){
			if (!waitForData){
				// There is no upper limit here; past the end Steam returns fewer or no entries,
				// and the page shows only those.
				pageStart += pageSize;
				NewPage();
			}
		}
	}
	
	void NewPage(){
		waitForData = true;
		// The range is pageStart to pageStart plus pageSize; for example 21 to 41 when the page is
		// 20 rows.
		SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, enumFilter, pageStart, pageStart + pageSize);
		OnLeaderboardScoresDownloadedCallResult.Set(handle);
	}
	
	/// <summary>
	/// Cycles the period from all time to monthly, weekly, daily and back. The period changes the
	/// board name, so the board is looked up again.
	/// </summary>
	public void ButtonTimePeriod(){
		if (!waitForData){
			if (locLeaderboardTimePeriod.Term == "all time"){locLeaderboardTimePeriod.SetTerm("monthly");}
			else if (locLeaderboardTimePeriod.Term == "monthly"){locLeaderboardTimePeriod.SetTerm("weekly");}
			else if (locLeaderboardTimePeriod.Term == "weekly"){locLeaderboardTimePeriod.SetTerm("daily");}
			else {locLeaderboardTimePeriod.SetTerm("all time");}
			StartCoroutine("LoadLeaderboard");
		}
	}
	
	public void ButtonTower(){
		GameControl.control.StartCoroutine("GotoState", "survival");
		AudioManager.audioManager.Play("UI click",1,false,false,-1, 0);
	}

	private void OnLeaderboardFindResult (LeaderboardFindResult_t pCallback, bool bIOFailure) {
		// Clearing waitForData here lets LoadLeaderboard continue past its wait loop.
		waitForData = false;
		leaderboardFound = false;
		// Steam reports found as a non-zero byte, not as a bool.
		if (pCallback.m_bLeaderboardFound != 0){
			leaderboardFound = true;
			m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
		}
	}
	
	private void OnLeaderboardScoresDownloaded (LeaderboardScoresDownloaded_t pCallback, bool bIOFailure) {
		int count;
		GameObject myObject;
		ScriptEntry entryScript;
		LeaderboardEntry_t pLeaderboardEntry;
		int[] pDetails = new int[1];
		
		m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
		
		// At most pageSize rows are shown; with 21 entries returned and a page of 20, only 20 rows
		// are built.
		count = Mathf.Min (pCallback.m_cEntryCount, pageSize);
		// Each row is 50 units tall, so the content is count times 50 high; for 20 rows that is
		// 1000.
		rectContent.sizeDelta = new Vector2(rectContent.sizeDelta.x,count*50);
		// Rows from the previous page are destroyed before new ones are built, so rows never pile
		// up.
		for (int i=0; i<scriptEntry.Count; i++) {Destroy(scriptEntry[i].gameObject);}
		scriptEntry.Clear();
		for (int i=0; i<count; i++) {
			myObject = (GameObject)Instantiate(prefabEntry);
			entryScript = myObject.GetComponent<ScriptEntry>();
			myObject.transform.SetParent(rectContent,false);
			// Rows are placed from the top down: with a height of 1000, row 0 sits at 500 - 0 - 26
			// = 474 and row 19 at -476.
			myObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,rectContent.sizeDelta.y/2 - i*50 - 26);
			pDetails = new int[count];
			SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, i, out pLeaderboardEntry, pDetails, 0);
			entryScript.textRank.text = pLeaderboardEntry.m_nGlobalRank.ToString();
			// Names are shown in lower case.
			entryScript.textUserName.text = SteamFriends.GetFriendPersonaName(pLeaderboardEntry.m_steamIDUser).ToLower();
			entryScript.textScore.text = pLeaderboardEntry.m_nScore.ToString();
			scriptEntry.Add(entryScript);
		}
		waitForData = false;
		
	}
	
	/// <summary>
	/// Returns to the title screen and opens its "More" mode.
	/// </summary>
	public void ButtonEscape(){
		PlayGlobal.titleScreenMode =  EnumTitleScreenMode.More;
		GameControl.control.StartCoroutine("GotoState", "title");
		AudioManager.audioManager.Play("UI click",1,false,false,-1, 0);
	}
	
	/// <summary>
	/// Builds the board name from the mode and the period, finds the board, then waits frame by
	/// frame for the find callback before downloading entries.
	/// </summary>
	IEnumerator LoadLeaderboard(){
		
		SteamAPICall_t handle;
		string NAME;
		waitForData = true;
		leaderboardFound = false;
		// Only all-time boards use the plain mode name; monthly, weekly and daily boards add a
		// suffix from the game controller.
		if (locLeaderboardTimePeriod.Term == "all time"){NAME = mainName;}
		else if (locLeaderboardTimePeriod.Term == "monthly"){NAME = mainName + " " + GameControl.control.GetMonthy();}
		else if (locLeaderboardTimePeriod.Term == "weekly"){NAME = mainName + " " + GameControl.control.GetWeekly();}
		else {NAME = mainName + " " + GameControl.control.GetDaily();}
		
		handle = SteamUserStats.FindLeaderboard(NAME);
		OnLeaderboardFindResultCallResult.Set(handle);
		
		pageStart = 1;
		pageSize = pageMax;
		
		// This loop ends only when OnLeaderboardFindResult sets waitForData back to false.
		while (waitForData){yield return null;}
		if (leaderboardFound){
			waitForData = true;
			handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, enumFilter, pageStart, pageStart + pageSize);
			OnLeaderboardScoresDownloadedCallResult.Set(handle);
			NewFilter();
		} else {
			// When no board is found, the old rows are cleared so that the screen does not show
			// another board's scores.
			for (int i=0; i<scriptEntry.Count; i++) {Destroy(scriptEntry[i].gameObject);}
			scriptEntry.Clear();
		}
		
	}
	
}
