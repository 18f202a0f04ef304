/// <summary>
/// Draw distance classes; GetCell shows Far assets at any cell distance.
/// </summary>
public class IWHelper
{
    public enum Distance
    {
        Near,
        Far
    }
}
