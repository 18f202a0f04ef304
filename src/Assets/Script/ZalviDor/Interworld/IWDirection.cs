/// <summary>
/// Directions in clockwise order; the opposite direction is the index plus 2, mod 4.
/// </summary>
public enum IWDirection
{
    IWNorth,
    IWEast,
    IWSouth,
    IWWest
}
