/*
 * An empty component that declares nothing.
 */
using UnityEngine;

public class TollUI : MonoBehaviour
{
}
