/*
 * A streak sprite behind a player or enemy move. When curveStarted is set, Update clears it and
 * computes a signed distance and a target x scale. The x scale then shrinks to zero over 0.4 s as
 * shrinkTimer falls from 1 at 2.5 per second, and alpha grows with the distance. LateUpdate keeps
 * the sprite on transformFollow, 0.18 below.
 */
using UnityEngine;

public class ScriptSwoosh : MonoBehaviour
{
	public bool curveStarted;

	public float multiplier;

	public Transform transformFollow;

	public ScriptEnemy scriptEnemy;

	public SpriteRenderer spriteRenderer;

	private float scaleX;

	private float shrinkTimer;

	private float distance;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void Update()
	{
		if (scriptEnemy != null)
		{
			if (scriptEnemy.isDead)
			{
				// A dead enemy's streak length comes from its rotate body's x velocity divided by
				// 10.
				if (curveStarted)
				{
					curveStarted = false;
					distance = scriptEnemy.rigidbodyRotate.velocity.x;
					scaleX = distance / 10f * multiplier;
					shrinkTimer = 1f;
				}
			}
			else if (curveStarted)
			{
				curveStarted = false;
				// Equals curveEnd minus curveStart, e.g. start 3 and end 1 gives -2, so a negative
				// scaleX mirrors the sprite.
				distance = Mathf.Abs(scriptEnemy.curveEnd - scriptEnemy.curveStart);
				if (scriptEnemy.curveEnd < scriptEnemy.curveStart)
				{
					distance = 0f - distance;
				}
				scaleX = distance * multiplier;
				shrinkTimer = 1f;
			}
		}
		else if (curveStarted)
		{
			curveStarted = false;
			distance = Mathf.Abs(ScriptMain.SM.player.curveEnd - ScriptMain.SM.player.curveStart);
			if (ScriptMain.SM.player.curveEnd < ScriptMain.SM.player.curveStart)
			{
				distance = 0f - distance;
			}
			scaleX = distance * multiplier;
			shrinkTimer = 1f;
		}
		float num = 1f;
		if (scriptEnemy != null)
		{
			// Enemy alpha reaches 0.25 at a distance of 4, e.g. distance 2 gives 0.125; player
			// streaks reach it at 2.5.
			spriteRenderer.color = new Color(scriptEnemy.colorBright.r, scriptEnemy.colorBright.g, scriptEnemy.colorBright.b, Mathf.Lerp(0f, 0.25f, Mathf.Clamp(Mathf.Abs(distance), 0f, 4f) / 4f));
			// These swap types flatten the streak to 0.75 height.
			if (ScriptMain.SM.player.swapType == EnumSwapType.EnemyDuck || ScriptMain.SM.player.swapType == EnumSwapType.PlayerJump)
			{
				num = 0.75f;
			}
		}
		else
		{
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(0f, 0.25f, Mathf.Clamp(Mathf.Abs(distance), 0f, 2.5f) / 2.5f));
			if (ScriptMain.SM.player.swapType == EnumSwapType.PlayerDuck || ScriptMain.SM.player.swapType == EnumSwapType.EnemyJump)
			{
				num = 0.75f;
			}
		}
		shrinkTimer -= Time.deltaTime * 2.5f;
		if (shrinkTimer < 0f)
		{
			shrinkTimer = 0f;
		}
		base.transform.localScale = new Vector3(Mathf.Lerp(0f, scaleX, shrinkTimer), num, 1f);
	}

	private void LateUpdate()
	{
		base.transform.position = new Vector3(transformFollow.position.x, transformFollow.position.y, base.transform.position.z);
		// Translate works in local space, so the 0.18 offset follows the sprite's own rotation.
		base.transform.Translate(Vector3.down * 0.18f);
	}
}
