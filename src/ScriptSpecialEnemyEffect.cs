/*
 * A particle effect that takes its start colour at Start and destroys itself once its enemy is
 * missing, inactive or dead, or no longer qualifies.
 */
using UnityEngine;

public class ScriptSpecialEnemyEffect : MonoBehaviour
{
	public bool dualColor;

	public Color color;

	public ScriptMain.EnemyList enemyList;

	public ParticleSystem system;

	private ParticleSystem.MainModule mainModule;

	private void Start()
	{
		mainModule = system.main;
		mainModule.startColor = color;
	}

	private void Update()
	{
		// With dualColor false it is destroyed when specialEnemy is NoSpecial; with dualColor
		// true, when the enemy's dualColor is false.
		if (enemyList.actor == null || !enemyList.actor.activeSelf || enemyList.script.isDead || ((enemyList.script.specialEnemy == EnumSpecialEnemy.NoSpecial || dualColor) && (!dualColor || !enemyList.script.dualColor)))
		{
			Object.Destroy(base.gameObject);
		}
	}
}
