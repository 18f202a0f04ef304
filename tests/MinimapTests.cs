using System.IO;
using UnityEngine;
using Xunit;

public class MinimapTests
{
    private static string _tile;

    private static IWMinimap BuildMap(World w, string folder, bool fresh, int texSize = 512)
    {
        if (fresh && Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        Application.persistentDataPath = folder;
        _tile = Path.Combine(folder, "interworld0_0-1.jpg");
        w.Start();
        IWMinimap map = w.AddMinimap();
        map.MapTexSize = texSize;
        for (int i = 0; i < 50 && !map.IsReady(); i++)
        {
            Engine.RunFrame();
        }
        Assert.True(map.IsReady());
        return map;
    }

    [Fact]
    public void MapIsRenderedCachedAndScrolledWithThePlayer()
    {
        World w = World.Build();
        IWMinimap map = BuildMap(w, Path.Combine(Path.GetTempPath(), "IWMapTest"), true);
        Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
        tex.LoadImage(File.ReadAllBytes(_tile));
        Assert.Equal(512, tex.width);
        Color32 cell = tex.GetPixels32()[32 * 512 + 32];
        Assert.InRange(cell.g, 90, 115);

        UITexture tile = map.MinimapParent.GetChild(0).GetComponent<UITexture>();
        map.Show(true);
        Engine.RunFrame();
        Assert.NotNull(tile.mainTexture);
        w.Vehicle.transform.position = new Vector3(0, 0.5f, 2000);
        Engine.RunFrame();
        Assert.Null(tile.mainTexture);
    }

    [Fact]
    public void TilesOfTheLevelVersionAreReusedAndOthersDeleted()
    {
        string folder = Path.Combine(Path.GetTempPath(), "IWMapCache");
        string stale = Path.Combine(folder, "interworld0_0-0.jpg");
        BuildMap(World.Build(), folder, true);
        File.Move(_tile, stale);
        BuildMap(World.Build(), folder, false);
        Assert.False(File.Exists(stale));
        System.DateTime written = File.GetLastWriteTimeUtc(_tile);

        int frame = Time.frameCount;
        BuildMap(World.Build(), folder, false);
        Assert.Equal(frame + 2, Time.frameCount);
        Assert.Equal(written, File.GetLastWriteTimeUtc(_tile));

        File.WriteAllBytes(Path.Combine(folder, "interworld0_10-1.jpg"), new byte[0]);
        BuildMap(World.Build(), folder, false, 64);
        Assert.True(File.Exists(Path.Combine(folder, "interworld0_1-1.jpg")));
    }

    [Fact]
    public void ElementLandsInItsCellOfTheTile()
    {
        IWMinimap map = BuildMap(World.Build(), Path.Combine(Path.GetTempPath(), "IWMapTest"), false);
        GameObject marker = new GameObject("Marker");
        map.AddMinimapElement(0, 2, 0, 0, marker);
        Assert.Same(map.MinimapParent.GetChild(0), marker.transform.parent);
        Assert.Equal(new Vector3(160, 160, 0), marker.transform.localPosition);
    }
}
