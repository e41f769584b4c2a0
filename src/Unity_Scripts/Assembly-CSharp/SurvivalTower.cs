/*
 * Serializable named tower that holds an array of TowerLevelStats as its levels.
 */
using System;

[Serializable]
public struct SurvivalTower
{
	public string name;

	public TowerLevelStats[] level;
}
