using Xunit;

public class QualityTests
{
    [Fact]
    public void QualityPicksNormalOrLowPrefab()
    {
        IWQuality q = new IWQuality(5, 6);
        Assert.Equal(5, q.GetNextPrefabId(0));
        Assert.Equal(5, q.GetNextPrefabId(0));
        int[] expected = { 5, 6, 6, 5, 6 };
        foreach (int id in expected)
        {
            Assert.Equal(id, q.GetNextPrefabId(2));
        }
        q.Reset();
        Assert.Equal(5, q.GetNextPrefabId(2));
    }
}
