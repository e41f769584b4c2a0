/*
 * Spawns a rooster at a random x within one unit beyond the camera's width and detaches it from
 * its parent. Each time the current animation finishes, it picks a new one at random, and it wraps
 * to the other side when it leaves that margin.
 */
using UnityEngine;

public class ScriptRooster : MonoBehaviour {
	private Animator animator;

	Camera MainCamera;

	private void Awake()
    {
		animator = GetComponent<Animator>();
		MainCamera = Camera.main;
    }

    void Start () {
		transform.position = new Vector3(Random.Range(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f, MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f), transform.position.y, 0f);
		// Detaching keeps its world position, but it no longer moves with its former parent.
		transform.parent = null;
	}

	void Update () {
		// normalizedTime above 1 means the current clip has played through once.
		if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
			// There are eleven equal outcomes: step 6/11, peck 3/11, turn 1/11 and fly 1/11.
			int roll = Random.Range(0, 11);
			if (roll == 0 || roll == 1 || roll == 2 || roll == 3 || roll == 4 || roll == 5) {
				animator.Play("step", 0, 0f);
			}
			if (roll == 6 || roll == 7 || roll == 8) {
				animator.Play("peck", 0, 0f);
			}
			if (roll == 9) {
				animator.Play("turn", 0, 0f);
			}
			if (roll == 10) {
				animator.Play("fly", 0, 0f);
			}
		}

		if (transform.position.x < MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f) {
			transform.position = new Vector3(MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f, transform.position.y, 0f);
		}
		if (transform.position.x > MainCamera.transform.position.x + PlayGlobal.cameraWidth + 1f) {
			transform.position = new Vector3(MainCamera.transform.position.x - PlayGlobal.cameraWidth - 1f, transform.position.y, 0f);
		}
	}
}
