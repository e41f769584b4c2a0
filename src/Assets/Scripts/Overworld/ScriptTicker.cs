/*
 * Adds no behaviour: it only carries a first-in, first-out queue of score strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptTicker : MonoBehaviour {
   public Queue<string> scores = new Queue<string>();
}
