/*
 * Pairs a float time with a Transform, both set by the constructor.
 */
using UnityEngine;

public class BloodNode 
{
  public float time;
  public Transform transform;

  public BloodNode(float TIME, Transform TRANSFORM)
  {
    time = TIME;
    transform = TRANSFORM;
  }
}
