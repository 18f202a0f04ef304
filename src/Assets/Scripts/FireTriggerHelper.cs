/*
 * Component with no members of its own; the fire template adds it to its trigger box.
 */
using UnityEngine;

public class FireTriggerHelper : MonoBehaviour
{
}
