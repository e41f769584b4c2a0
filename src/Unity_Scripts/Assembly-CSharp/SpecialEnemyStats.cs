/*
 * Serializable named special enemy type with minimum and maximum timer values.
 */
using System;

[Serializable]
public struct SpecialEnemyStats
{
	public string name;

	public EnumSpecialEnemy type;

	public float timerMin;

	public float timerMax;
}
