/*
 * Holds the three text fields of one leaderboard row, which the leaderboard screen fills with
 * rank, user name and score.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScriptEntry : MonoBehaviour {
	public TextMeshProUGUI textRank;
	public TextMeshProUGUI textUserName;
	public TextMeshProUGUI textScore;
}
