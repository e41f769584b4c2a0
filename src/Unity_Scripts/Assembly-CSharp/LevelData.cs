/*
 * A serializable record of one level's settings: theme, round modifier, player life, music, mod
 * and enemy stats, enemy playlist, prop counts, chance values, rewards and glow. It has no
 * behaviour of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelData
{
	public string name;

	public EnumTheme theme;

	public EnumRoundMod roundMod;

	public EnumPlayerLife playerLife;

	public EnumMusicPlaylist musicPlaylist;

	public ModStats modStats;

	public float density;

	public float speed;

	public int multiRound;

	public bool bossRound;

	public bool epicRound;

	public bool ballOfDeathRound;

	public int life;

	public List<int> types;

	public int minComboNumber;

	public int maxComboNumber;

	public EnemyNode[] enemyPlaylist;

	public EnemyStats[] enemyStats;

	public SpecialEnemyStats[] specialEnemyStats;

	public int numberOfBackProps;

	public int numberOfFrontProps;

	public int chanceOfGenericProp;

	public int chanceOfPhysicsProp;

	public int chanceOfWeaponHave;

	public int chanceOfWeaponDrop;

	/// <summary>
	/// Unlike the other chance fields, which are ints, this one is a float.
	/// </summary>
	public float chanceOfThrowingWeapon;

	public int chanceOfBrawler;

	public int chanceOfBoss;

	public int chanceOfThrowerBlock;

	public int chanceOfThrowerDeflect;

	public int chanceOfThrowerCatch;

	public int chanceOfThrowerDuck;

	public int chanceOfCombo2;

	public int chanceMiniGamePermill;

	/// <summary>
	/// The only field initialised away from its type's default, so a level that never sets it holds
	/// -1 rather than 0.
	/// </summary>
	public int trophy = -1;

	public bool skillPoint;

	public bool revengeToken;

	public bool cantUseRevengeToken;

	public bool specialGlow;

	public Color specialGlowColor;

	public bool specialSkulls;
}
