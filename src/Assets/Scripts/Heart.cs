/*
 * Makes a heart sprite follow followTarget's position and rotation in LateUpdate, draws a line
 * from the line renderer's own position to lineTarget, and disables itself once the target goes
 * inactive in the hierarchy. With inFace set, it is shifted a fifth of a unit along its local up
 * or down axis and mirrored or not, depending on the enemy's ragdoll state and rightSide.
 */
using UnityEngine;

public class ScriptHeart : MonoBehaviour
{
    public bool inFace;
    public bool rightSide;
    public Transform followTarget;
    public SpriteRenderer spriteRenderer;
    public LineRenderer lineRenderer;
    public Transform lineTarget;

    public ScriptEnemy scriptEnemy;

    void OnEnable()
    {
        inFace = false;
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Checked every frame so the heart vanishes with its target; with no target, the heart
        // simply stays where it was.
        if (followTarget != null && !followTarget.gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        if (followTarget != null)
        {
            transform.position = followTarget.position;
            transform.rotation = followTarget.rotation * Quaternion.Euler(0, 0, 90);

            if (inFace)
            {
                if (scriptEnemy.isRagdoll && rightSide)
                {
                    transform.Translate(Vector3.up / 5);
                    transform.rotation = followTarget.rotation;
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    transform.Translate(Vector3.down / 5);
                    transform.rotation = followTarget.rotation;
                    transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            {
                transform.rotation = followTarget.rotation * Quaternion.Euler(0, 0, 90);
            }

            lineRenderer.SetPosition(0, lineRenderer.transform.position);
            lineRenderer.SetPosition(1, lineTarget.position);
        }
    }
}
