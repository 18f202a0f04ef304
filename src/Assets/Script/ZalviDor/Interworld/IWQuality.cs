/*
 * Alternates between a normal and a low prefab id. At quality level q above zero, one pick in
 * every q+1 is normal and the rest are low.
 */
using UnityEngine;

[System.Serializable]
public class IWQualityData
{
    public IWAsset Normal;
    public IWAsset Low;
}

public class IWQuality
{
    private int _NormalPrefabId;
    private int _LowPrefabId;
    private int _count = 0;
    
    public IWQuality(int normal, int low)
    {
        _NormalPrefabId = normal;
        _LowPrefabId = low;
    }

    public int GetNextPrefabId(int quality)
    {
        if (quality == 0)
        {
            return _NormalPrefabId;
        }

        // For example, quality 2 gives a cycle of 3, where counts 0, 1 and 2 yield normal, low,
        // low. Quality 0 does not advance the count, and Reset restarts the cycle at normal.
        quality += 1;
        int c = _count % quality;
        _count += 1;

        if (c == 0)
        {
            return _NormalPrefabId;
        }
        else
        {
            return _LowPrefabId;
        }
    }

    public void Reset()
    {
        _count = 0;
    }
}
