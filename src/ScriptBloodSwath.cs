	/*
	 * Draws a blood trail as a coloured line over a wider black line, through up to 20 nodes
	 * switched on one at a time. SpawnNode fires every 0.05 seconds; it only raises a flag and
	 * lowers velocity by 0.25. Update then enables the next node, which copies that lowered
	 * velocity, so the first node launches at 9.75 and the 20th at 5. After the 20th node the
	 * lines thin out and the object disables itself.
	 */
	using UnityEngine;
	public class ScriptBloodSwath : MonoBehaviour
	{
		public float velocity;
		public GameObject[] node;
		public Transform bloodEmitter;
		public ScriptBloodSwathNode[] nodeScript;
		public LineRenderer lineRenderer;
		public LineRenderer lineRendererBlack;
		bool newNode;
		int nodeIndex;

		void Awake()
		{
			lineRenderer.sortingOrder = 0;
			lineRenderer.sortingLayerName = "fragment back";

			lineRendererBlack.sortingOrder = -1;
			lineRendererBlack.sortingLayerName = "fragment back";
		}

		void OnEnable()
		{
			nodeIndex = 0;
			velocity = 10;
			lineRenderer.positionCount = 1;
			lineRenderer.widthMultiplier = 0.4f;
			lineRendererBlack.positionCount = 1;
			lineRendererBlack.widthMultiplier = 0.5f;
			InvokeRepeating("SpawnNode", 0.01f, 0.05f);
		}

		/// <summary>
		/// Switching every node off and cancelling the repeat leaves nothing running while the
		/// swath sits disabled.
		/// </summary>
		void OnDisable()
		{
			for (int i = 0; i < node.Length; i++)
			{
				node[i].SetActive(false);
			}

			CancelInvoke();
		}

		void Update()
		{

			if (newNode)
			{
				newNode = false;
				node[nodeIndex].SetActive(true);
				nodeIndex += 1;
				if (nodeIndex < 20)
				{
					lineRenderer.positionCount += 1;
					lineRendererBlack.positionCount += 1;
				}
				else
				{
					CancelInvoke();
				}
			}

			// While nodes are spawning, point 0 stays on the emitter and the later points list
			// active nodes newest first. Once all 20 exist, every point is a node, from node 19
			// down to node 0.
			int j = 0;
			if (nodeIndex < 20)
			{
				j = 1;

				lineRenderer.SetPosition(0, bloodEmitter.transform.position);
				lineRendererBlack.SetPosition(0, bloodEmitter.transform.position);
			}
			else if (lineRenderer.widthMultiplier > 0)
			{
				// Width falls by 0.2 per second, so the 0.4 line is gone after about 2 seconds and
				// the object disables itself once the width is below 0.
				lineRenderer.widthMultiplier -= Time.deltaTime / 5;
				lineRendererBlack.widthMultiplier -= Time.deltaTime / 5;

				if (lineRenderer.widthMultiplier < 0)
				{
					gameObject.SetActive(false);
				}
			}
			for (int i = j; i < lineRenderer.positionCount; i++)
			{
				lineRenderer.SetPosition(i, node[lineRenderer.positionCount - i - 1].transform.position);
				lineRendererBlack.SetPosition(i, node[lineRenderer.positionCount - i - 1].transform.position);
			}
		}

		void SpawnNode()
		{
			newNode = true;
			velocity -= 0.25f;
		}
	}
