	using UnityEngine;
	using UnityEngine.UI;
	public class ScriptBallOfDeath : MonoBehaviour
	{
		public ScriptEnemy scriptEnemy;
		public Animator animator;
		public Transform ball;
		public Image imageFill;
		public SpriteRenderer spriteRendererBall;
		public Sprite spriteBall1;
		public Sprite spriteBall2;
		public Sprite spriteBall3;
		public int life;

		void OnEnable()
		{
			// Every enable starts the ball fresh: six life, a full fill image and the first
			// sprite.
			life = 6;
			imageFill.fillAmount = 1f;
			spriteRendererBall.sprite = spriteBall1;
		}

		void Update()
		{
			// Pools itself as soon as the followed enemy is inactive or dead, so it never keeps
			// tracking a stale position.
			if (scriptEnemy.gameObject.activeSelf == false || scriptEnemy.isDead == true)
			{
				Assemble();
				return;
			}

			transform.position = scriptEnemy.transform.position;
		}

		public void Assemble()
		{
			transform.parent = ScriptMain.SM.transformBallPool;
			gameObject.SetActive(false);
		}

		public void Smash()
		{
			scriptEnemy.gameObject.SetActive(false);
			Assemble();
		}
	}
