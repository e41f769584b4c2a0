// Stand-in for TwitchChatter's connection to Twitch chat, under the game's TwitchChatClient: a joined
// channel's chat lines (user, text) are the ones the host's input types (StandIn.InputState.ChatReceived).
using System;
using StandIn;

namespace TwitchChatter
{
	public static class TwitchChat
	{
		public static void Join(string channelName, Action<string, string> receive)
		{
			InputState.ChatReceived -= receive;
			InputState.ChatReceived += receive;
		}
	}
}
