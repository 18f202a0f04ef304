/*
 * Holds the depot mod values, empty by default.
 */
using UnityEngine;

public class GameDataProperties : MonoBehaviour
{
    public int[] DepotMods = new int[0];
}
