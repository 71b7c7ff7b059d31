/*
 * Declares an empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;
using MiniJSON;

public class PluginHandling : MonoBehaviour {
}
