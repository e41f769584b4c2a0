/*
 * Kill deactivates this GameObject rather than destroying it.
 */
using UnityEngine;

public class ScriptAnimationDestroy : MonoBehaviour
{
  public Animator animator;
  
  public void Kill()
  {
    gameObject.SetActive(false);
  }
}
