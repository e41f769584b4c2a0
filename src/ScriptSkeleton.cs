/*
 * Mirrors an enemy's pose onto this skeleton's own bones every LateUpdate, which Unity runs after
 * all Update calls. Root, base and head positions are always copied. Limb positions are copied
 * only while the enemy is a ragdoll and are otherwise set to fixed local offsets, and every bone's
 * rotation is always copied. OnEnable clears the enemy link, so the skeleton stays still until
 * another is assigned. SetColor and SetLayer apply to every listed sprite renderer.
 */
using UnityEngine;

public class ScriptSkeleton : MonoBehaviour
{
	public Transform transformRotate;

	public Transform transformBase;

	public Transform transformHead;

	public Transform transformBodyUpper;

	public Transform transformBodyLower;

	public Transform transformArmUpperLeft;

	public Transform transformArmUpperRight;

	public Transform transformArmLowerLeft;

	public Transform transformArmLowerRight;

	public Transform transformLegUpperLeft;

	public Transform transformLegUpperRight;

	public Transform transformLegLowerLeft;

	public Transform transformLegLowerRight;

	/// <summary>
	/// Enemy whose pose is copied; while null, LateUpdate does nothing.
	/// </summary>
	public ScriptEnemy scriptEnemy;

	public SpriteRenderer[] spriteRenderers;

	private void OnEnable()
	{
		scriptEnemy = null;
	}

	private void LateUpdate()
	{
		if (scriptEnemy != null)
		{
			base.transform.position = scriptEnemy.transform.position;
			transformBase.position = scriptEnemy.transformBase.position;
			transformHead.position = scriptEnemy.transformHead.position;
			if (scriptEnemy.isRagdoll)
			{
				// In ragdoll the head is flipped on x to match ragdollFacing; out of ragdoll it is
				// reset to unflipped.
				if (scriptEnemy.ragdollFacing == EnumSide.Left)
				{
					transformHead.localScale = new Vector3(-1f, 1f, 1f);
				}
				else
				{
					transformHead.localScale = new Vector3(1f, 1f, 1f);
				}
				// Ragdoll limbs move freely, so their world positions are copied one by one.
				transformBodyUpper.position = scriptEnemy.transformBodyUpper.position;
				transformBodyLower.position = scriptEnemy.transformBodyLower.position;
				transformArmUpperLeft.position = scriptEnemy.transformArmUpperLeft.position;
				transformArmUpperRight.position = scriptEnemy.transformArmUpperRight.position;
				transformArmLowerLeft.position = scriptEnemy.transformArmLowerLeft.position;
				transformArmLowerRight.position = scriptEnemy.transformArmLowerRight.position;
				transformLegUpperLeft.position = scriptEnemy.transformLegUpperLeft.position;
				transformLegUpperRight.position = scriptEnemy.transformLegUpperRight.position;
				transformLegLowerLeft.position = scriptEnemy.transformLegLowerLeft.position;
				transformLegLowerRight.position = scriptEnemy.transformLegLowerRight.position;
			}
			else
			{
				transformHead.localScale = new Vector3(1f, 1f, 1f);
				// Out of ragdoll the limbs go back to fixed local offsets, undoing world positions
				// copied while the enemy was a ragdoll.
				transformBodyUpper.localPosition = new Vector3(0f, 0.18f, 0f);
				transformBodyLower.localPosition = Vector3.zero;
				transformArmUpperLeft.localPosition = new Vector3(0f, 0.18f, 0f);
				transformArmUpperRight.localPosition = new Vector3(0f, 0.18f, 0f);
				transformArmLowerLeft.localPosition = new Vector3(0f, -0.228f, 0f);
				transformArmLowerRight.localPosition = new Vector3(0f, -0.228f, 0f);
				transformLegUpperLeft.localPosition = Vector3.zero;
				transformLegUpperRight.localPosition = Vector3.zero;
				transformLegLowerLeft.localPosition = new Vector3(0f, -0.39f, 0f);
				transformLegLowerRight.localPosition = new Vector3(0f, -0.39f, 0f);
			}
			// Rotations are copied in both states so the pose matches whether or not the enemy is
			// ragdolled.
			transformRotate.rotation = scriptEnemy.transformRotate.rotation;
			transformBase.rotation = scriptEnemy.transformBase.rotation;
			transformHead.rotation = scriptEnemy.transformHead.rotation;
			transformBodyUpper.rotation = scriptEnemy.transformBodyUpper.rotation;
			transformBodyLower.rotation = scriptEnemy.transformBodyLower.rotation;
			transformArmUpperLeft.rotation = scriptEnemy.transformArmUpperLeft.rotation;
			transformArmUpperRight.rotation = scriptEnemy.transformArmUpperRight.rotation;
			transformArmLowerLeft.rotation = scriptEnemy.transformArmLowerLeft.rotation;
			transformArmLowerRight.rotation = scriptEnemy.transformArmLowerRight.rotation;
			transformLegUpperLeft.rotation = scriptEnemy.transformLegUpperLeft.rotation;
			transformLegUpperRight.rotation = scriptEnemy.transformLegUpperRight.rotation;
			transformLegLowerLeft.rotation = scriptEnemy.transformLegLowerLeft.rotation;
			transformLegLowerRight.rotation = scriptEnemy.transformLegLowerRight.rotation;
		}
	}

	/// <summary>
	/// Gives every listed sprite renderer the same colour.
	/// </summary>
	public void SetColor(Color color)
	{
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].color = color;
		}
	}

	/// <summary>
	/// Moves every listed sprite renderer to the named sorting layer.
	/// </summary>
	public void SetLayer(string layerName)
	{
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].sortingLayerName = layerName;
		}
	}
}
