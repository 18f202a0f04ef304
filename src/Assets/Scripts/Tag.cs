/*
 * A component that holds one value of any type, stored as object.
 */
using UnityEngine;

public class Tag : MonoBehaviour
{
    public object ObjectValue;
}
