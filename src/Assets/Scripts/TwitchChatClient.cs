using System;
using System.Collections.Generic;
using TwitchChatter;

// TwitchChatter's TwitchChatClient with the game's additions (target, boss, brawler, group,
// name/emote lists): after JoinChannel it answers the game's calls to chat from the channel's lines.
public class TwitchChatClient
{
	public static TwitchChatClient singleton = new TwitchChatClient();

	/// <summary>What chat is asked to type.</summary>
	public EnumTwitchTarget target;
	public string boss = string.Empty;
	public string brawler = string.Empty;
	public string group = string.Empty;
	public string groupName = string.Empty;
	public int groupNumber;
	public float groupTimer;
	public bool showGroupMessage;
	/// <summary>Chatters waiting to be named on an enemy.</summary>
	public List<string> nameList = new List<string>();
	/// <summary>Chatters whose enemy scored a hit.</summary>
	public List<string> usernames = new List<string>();
	/// <summary>Emotes to fly across the screen (indices of ScriptTwitchMain.sprite).</summary>
	public List<int> emoteList = new List<int>();

	public void JoinChannel(string channelName)
	{
		TwitchChat.Join(channelName, Receive);
	}

	/// <summary>Emotes that fly across the screen: a word of a chat line that names one queues its
	/// index (of ScriptTwitchMain.sprite).</summary>
	static readonly string[] Emotes = { "Kappa", "PogChamp", "LUL", "Kreygasm", "BibleThump" };

	/// <summary>Seconds the answered call stays on screen before the play UI hides it for the next call.</summary>
	const float AnsweredCallTime = 3f;

	/// <summary>A chatter answers the call on screen ("boss", "brawler", or the group word for
	/// groupNumber), after which the call goes off screen (ScriptUIPlay.twitchMessageTimer); any other
	/// line puts the chatter in the queue of challengers. Emote names in the line fly.</summary>
	void Receive(string user, string message)
	{
		foreach (string w in message.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			if (Array.IndexOf(Emotes, w) >= 0) emoteList.Add(Array.IndexOf(Emotes, w));
		string word = message.Trim().ToLower();
		string groupWord = groupNumber == 20 ? "army" : groupNumber == 10 ? "battalion" : "squad";
		if (target == EnumTwitchTarget.Boss && word == "boss" && boss == string.Empty)
		{
			boss = user;
			target = EnumTwitchTarget.None;
		}
		else if (target == EnumTwitchTarget.Brawler && word == "brawler" && brawler == string.Empty)
		{
			brawler = user;
			target = EnumTwitchTarget.None;
		}
		else if (target == EnumTwitchTarget.Group && word == groupWord && group == string.Empty)
		{
			group = user;
			groupName = groupWord;
			showGroupMessage = false;
			target = EnumTwitchTarget.None;
		}
		else
		{
			if (!nameList.Contains(user)) nameList.Add(user);
			return;
		}
		ScriptUIPlay play = UnityEngine.Object.FindObjectOfType<ScriptUIPlay>();
		if (play != null) play.twitchMessageTimer = AnsweredCallTime;
	}
}
