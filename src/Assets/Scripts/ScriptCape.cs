/*
 * Draws a cape trailing from a head transform as a LineRenderer through a pool of node objects.
 * While enabled, SpawnNode activates one inactive node every 0.1 seconds, and each ScriptCapeNode
 * drifts away and counts its life down. LateUpdate starts the line at the head and then orders the
 * active nodes by descending life, so the newest nodes sit nearest the head. Once the enemy is
 * dead or no longer a brawler, it also ends the headband effect through ScriptMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptCape : MonoBehaviour
{
    public Transform head;
    public GameObject[] node;
    public ScriptEnemy scriptEnemy;
    public LineRenderer lineRenderer;
    public ScriptCapeNode[] nodeScript;

    private int count;
    private int oldCount;

    private void Awake()
    {
        lineRenderer.sortingOrder = 2;
    }

    private void OnEnable()
    {
        // Collapses every pooled node onto the head before spawning starts again.
        for (int i = 0; i < node.Length; i++)
        {
            node[i].transform.position = head.position;
        }
        InvokeRepeating("SpawnNode", 0.01f, 0.1f);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    void LateUpdate()
    {
        transform.position = head.position;

        int highestIndex = 0;
        float highestCounter = float.MaxValue;
        float counter;

        lineRenderer.SetPosition(0, transform.position);
        oldCount = count;
        // The count is one point for the head plus one per active node, and positionCount is
        // changed only when that total changes.
        count = 1;
        for (int i = 0; i < node.Length; i++)
        {
            if (node[i].activeSelf == true)
            {
                count++;
            }
        }
        if (count != oldCount)
        {
            lineRenderer.positionCount = count;
        }

        count = 1;
        // Works as a selection sort on life, with nodeScript matched to node by index. Each pass
        // picks the active node with the largest life still below the previous pick. For example,
        // lives 999.8, 999.5 and 999.9 are drawn in the order 999.9, 999.8, 999.5.
        for (int j = 0; j < node.Length; j++)
        {
            counter = 0;
            if (node[j].activeSelf == true)
            {
                for (int i = 0; i < node.Length; i++)
                {
                    if (node[i].activeSelf == true && nodeScript[i].life > counter && nodeScript[i].life < highestCounter)
                    {
                        counter = nodeScript[i].life;
                        highestIndex = i;
                    }
                }

                highestCounter = nodeScript[highestIndex].life;
                lineRenderer.SetPosition(count, node[highestIndex].transform.position);
                count++;
            }
        }

        if (scriptEnemy.isDead == true || scriptEnemy.isBrawler == false)
        {
            ScriptMain.SM.HeadBandEnd();
        }
    }

    void SpawnNode()
    {
        for (int i = 0; i < node.Length; i++)
        {
            if (node[i].activeSelf == false)
            {
                node[i].SetActive(true);
                break;
            }
        }
    }
}
