	/*
	 * Shows green fire during a brawl and purple otherwise. It returns to the boss fire pool and
	 * deactivates once its enemy is not a boss, has no boss life, or is dead while not engaged.
	 */
	using UnityEngine;
	public class ScriptBossFire : MonoBehaviour
	{
		public ScriptMain.EnemyList enemyList;
		public GameObject firePurple;
		public GameObject fireGreen;

		void Update()
		{
			if (ScriptMain.SM.brawl.active)
			{
				firePurple.SetActive(false);
				fireGreen.SetActive(true);
			}
			else
			{
				firePurple.SetActive(true);
				fireGreen.SetActive(false);
			}

			if (enemyList.script.isBoss == false || enemyList.script.bossLife == 0 || (enemyList.script.bossEngaged == false && enemyList.script.isDead == true))
			{
				transform.parent = ScriptMain.SM.transformBossFirePool;
				gameObject.SetActive(false);
			}
		}
	}
