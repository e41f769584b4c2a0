/*
 * Holds a title animation near its end until the game's text panel closes. Update flags the pause
 * once layer 0 passes 14/15 of its normalized time, then replays that point every frame; the other
 * methods forward to particles, audio, deactivation and the main script.
 */
using UnityEngine;

public class ScriptModTitle : MonoBehaviour
{
  public Animator animator;
  public ParticleSystem stars;
  public SpriteMask spriteMask;
  public SpriteRenderer mainRenderer;

  public bool pauseAnimation;
  public bool releaseAnimation;

  private void OnEnable()
  {
    // Both flags reset on each enable, so a reused object plays and holds again.
    pauseAnimation = false;    
    releaseAnimation = false;
  }

  private void Update()
  {
    if (releaseAnimation == false)
    {
      if (pauseAnimation == true)
      {
        animator.Play(string.Empty, 0, 14f / 15);
      }
      else if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > (14f / 15))
      {        
        pauseAnimation = true;
      }

      if(GameControl.control.textPanel.active == false)
      {
        releaseAnimation=true;
      }
    }        
  }

  public void PlayParticles()
  {
    stars.Play();
  }

  public void Kill()
  {
    gameObject.SetActive(false);
  }

  public void PlaySound(string cue)
  {
    AudioManager.audioManager.Play(cue);
  }

  public void PlayRevenge()
  {
    ScriptMain.SM.PlayRevenge();
  }
}
