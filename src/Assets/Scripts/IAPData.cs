/*
 * Holds two serialized integer arrays, Vehicles and Items, on a scene object.
 */
using UnityEngine;

public class IAPData : MonoBehaviour
{
    public int[] Vehicles;
    public int[] Items;
}
