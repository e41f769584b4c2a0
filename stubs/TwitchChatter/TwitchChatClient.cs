// Stand-in for TwitchChatter's TwitchChatClient with the game's additions (target, boss, brawler,
// group, name/emote lists): after JoinChannel it receives the chat lines that the host types
// (StandIn.InputState.ChatReceived) and answers the game's calls to chat. The game names it without
// its namespace (TwitchChatter, imported elsewhere), so it is declared in the global namespace.
using System;
using System.Collections.Generic;
using StandIn;

public class TwitchChatClient
{
	public static TwitchChatClient singleton = new TwitchChatClient();

	/// <summary>The game's EnumTwitchTarget (its assembly is not visible from here): what chat is asked to type.</summary>
	public Enum target;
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

	/// <summary>For the engine's reset: a client that has joined no channel.</summary>
	internal static void Reset()
	{
		InputState.ChatReceived -= singleton.Receive;
		singleton = new TwitchChatClient();
	}

	public void JoinChannel(string channelName)
	{
		InputState.ChatReceived -= Receive;
		InputState.ChatReceived += Receive;
	}

	/// <summary>Emotes that fly across the screen: a word of a chat line that names one queues its
	/// index (of ScriptTwitchMain.sprite).</summary>
	public static readonly string[] Emotes = { "Kappa", "PogChamp", "LUL", "Kreygasm", "BibleThump" };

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
		string asked = target?.ToString();
		if (asked == "Boss" && word == "boss" && boss == string.Empty)
		{
			boss = user;
			target = null;
		}
		else if (asked == "Brawler" && word == "brawler" && brawler == string.Empty)
		{
			brawler = user;
			target = null;
		}
		else if (asked == "Group" && word == groupWord && group == string.Empty)
		{
			group = user;
			groupName = groupWord;
			showGroupMessage = false;
			target = null;
		}
		else
		{
			if (!nameList.Contains(user)) nameList.Add(user);
			return;
		}
		Type ui = Engine.FindType("ScriptUIPlay");
		UnityEngine.Object play = ui == null ? null : UnityEngine.Object.FindObjectOfType(ui);
		if (play != null) ui.GetField("twitchMessageTimer").SetValue(play, AnsweredCallTime);
	}
}

namespace TwitchChatter
{
	internal class NamespaceAnchor
	{
	}
}
