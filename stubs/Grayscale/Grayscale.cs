// Stand-in for the game's Grayscale image effect: it is turned on and off and its wave is advanced
// by the game; nothing is drawn here.
using UnityEngine;

public class Grayscale : MonoBehaviour
{
	public float wave;
}
