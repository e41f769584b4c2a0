/*
 * An empty MonoBehaviour with no fields or messages of its own.
 */
using UnityEngine;

public class ScriptXray : MonoBehaviour
{
}
