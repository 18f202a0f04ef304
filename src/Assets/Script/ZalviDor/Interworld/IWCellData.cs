/*
 * Parsed level data: one IWCellData per cell line, holding that cell's asset lines. Prefab numbers
 * index IWManager's two prefab arrays, and exits are indexed by IWDirection.
 */
using System.Collections.Generic;
using UnityEngine;

public class IWAssetData
{
    public int prefab;
    public Vector3 position;
    public List<object> custom = new List<object>();
}

public class IWCellData
{
    public int altitude;
    public int prefab;
    public bool[] exits = new bool[4];
    public List<IWAssetData> assets = new List<IWAssetData>();
}
