/*
 * Serializable pair of a float speed and an integer target tier.
 */
using System;

[Serializable]
public struct TowerLevelStats
{
	public float speed;

	public int targetTier;
}
