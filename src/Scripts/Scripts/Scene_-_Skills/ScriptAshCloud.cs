/*
 * Spawns 50 ash flakes as children at Start, scatters them over a 24-by-30 local area, and gives
 * each a random remaining life of up to five seconds so their fades are staggered.
 */
using UnityEngine;

public class ScriptAshCloud : MonoBehaviour
{
    public GameObject prefabAsh;

    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < 50; i++)
        {
            CreateAsh();
        }
	}

    public void CreateAsh()
    {
        GameObject newAsh = Instantiate(prefabAsh, Vector3.zero, Quaternion.identity);

        newAsh.transform.parent = this.transform;

        newAsh.transform.localPosition = new Vector3(Random.Range(-12f, 12f), Random.Range(-30f, 0f), 0);

        ScriptAsh ash = newAsh.GetComponent<ScriptAsh>();
        ash.life = Random.Range(0, 5f);
    }
}
