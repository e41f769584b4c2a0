/*
 * Survival-only streak counter reached through the static S set in Awake. Streak either adds one
 * or, with clear, saves a new best and resets to zero, then shows the count and plays an
 * animation. SwitchText copies the bottom text to the top.
 */
using TMPro;
using UnityEngine;

public class ScriptStreak : MonoBehaviour
{
	public static ScriptStreak S;

	public Animator animator;

	public TextMeshProUGUI textStreakTop;

	public TextMeshProUGUI textStreakBottom;

	public TextMeshProUGUI textBest;

	/// <summary>
	/// Set when a cleared streak beats the best. E.g. clearing 8 over a best of 5 makes 8 the best,
	/// and the next streak activates the flame thrower once on reaching 9.
	/// </summary>
	private bool showFlameThrower;

	private void Awake()
	{
		S = this;
	}

	public void Streak(bool clear = false)
	{
		if (PlayGlobal.gameMode != EnumGameMode.Survival)
		{
			return;
		}
		if (clear)
		{
			// Show-off games never record a best.
			if (!PlayGlobal.showOffGame && PlayGlobal.gameMode == EnumGameMode.Survival && ScriptMain.SM.streak > PlayGlobal.bestStreak)
			{
				PlayGlobal.bestStreak = ScriptMain.SM.streak;
				textBest.text = "best: " + PlayGlobal.bestStreak;
				showFlameThrower = true;
			}
			ScriptMain.SM.streak = 0;
		}
		else
		{
			ScriptMain.SM.streak++;
			if (showFlameThrower && PlayGlobal.gameMode == EnumGameMode.Survival && ScriptMain.SM.streak > PlayGlobal.bestStreak)
			{
				showFlameThrower = false;
				ScriptMain.SM.gameobjectFlameThrower.SetActive(true);
			}
			GameControl.control.SetAchievements(EnumAchievementType.Combo);
		}
		textStreakBottom.text = ScriptMain.SM.streak.ToString();
		if (base.gameObject.activeSelf)
		{
			// A won, finished round plays the final animation instead of the normal update.
			if (ScriptMain.SM.roundOver && ScriptMain.SM.roundWon)
			{
				animator.Play("update to final", 0, 0f);
			}
			else
			{
				animator.Play("update", 0, 0f);
			}
		}
	}

	public void SwitchText()
	{
		textStreakTop.text = textStreakBottom.text;
	}
}
