/*
 * Component with no members of its own.
 */
using UnityEngine;

public class CarwashUI : MonoBehaviour
{
}
