/*
 * Serializable record of one fire. Category is a plain int, and FireCategory defines only eNormal.
 */
using System;

public enum FireCategory
{
    eNormal
}

[Serializable]
public class FireObjectData
{
    public int Number;
    public string Name;
    public int Category;
    public int FireTime;
    public bool Burned;
    public int FireLod;
    public float LastGPSDistance;
}
