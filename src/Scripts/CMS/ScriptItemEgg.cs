/*
 * Each press plays a click and a shake; a rare roll also plays the guy animation, a laugh and an
 * achievement.
 */
using UnityEngine;

public class ScriptItemEgg : MonoBehaviour {
    public Animator animator;
    public Animator animatorGuy;

    public void ItemPressed() {
        AudioManager.audioManager.Play("item click");
        animator.Play("item (shake)", 0, 0);

        // Integer Random.Range excludes its upper bound, so this is a one-in-100 chance per press.
        if (Random.Range(0, 100) == 0) {
            animatorGuy.Play("guy", 0, 0);
            AudioManager.audioManager.Play("cartoon voice laugh");
            GameControl.control.SetAchievements(EnumAchievementType.SummonMan);
        }
    }
}
