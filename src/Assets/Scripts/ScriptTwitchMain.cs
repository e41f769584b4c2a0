/*
 * Each frame takes at most one queued emote index and shows it on the first inactive pooled emote.
 * If all emotes are active, the queue waits.
 */
using UnityEngine;

public class ScriptTwitchMain : MonoBehaviour {
	public GameObject[] emote;
	public Sprite[] sprite;

	void Update () {
		if (TwitchChatClient.singleton.emoteList.Count > 0) {
			for (int i = 0; i < emote.Length; i++) {
				if (!emote[i].activeSelf) {
					emote[i].SetActive(true);
					ScriptEmote scriptEmote = emote[i].GetComponent<ScriptEmote>();
					// The queued value is used directly as an index into sprite.
					scriptEmote.spriteRenderer.sprite = sprite[TwitchChatClient.singleton.emoteList[0]];
					TwitchChatClient.singleton.emoteList.RemoveAt(0);
					break;
				}
			}
		}
	}
}
