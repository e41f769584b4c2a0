// Stand-in for the Kino MotionBlur image effect: the game names it without its namespace and only
// turns it on and off; nothing is drawn here.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}

namespace Kino
{
	internal class NamespaceAnchor
	{
	}
}
