/*
 * Checks cell streaming and per-quality asset selection in the world manager. One test moves the
 * vehicle across a cell boundary and inspects which cells stay loaded and how neighbours link. The
 * other builds a cell directly at two quality levels and compares the instantiated asset names.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void DrivingIntoTheNextCellStreamsTheWorld()
    {
        World w = World.Build();
        w.Start();
        Assert.Equal(new[] { "0_0", "1_0", "0_1" }, w.Manager.LoadedCells.Keys);
        GameObject farCell = w.Manager.LoadedCells["1_0"].gameObject;

        // Moving one CellSize along x is expected to put the player in the cell keyed 0_1, with
        // the key read as X then Y.
        w.Vehicle.transform.position = new Vector3(IWManager.CellSize, 0.5f, 0);
        World.Frames(2);

        IWCell cell = w.Player.Cell;
        Assert.Equal("0_1", cell.X + "_" + cell.Y);
        Assert.Equal(new[] { "0_0", "1_1", "0_1", "0_2" }, w.Manager.LoadedCells.Keys);
        // Assert.False on a Unity object passes only once it is destroyed, so dropping cell 1_0
        // must destroy it, not just unlist it.
        Assert.False(farCell);
        Assert.Same(w.Manager.LoadedCells["0_0"], cell.West);
        Assert.Same(cell, cell.West.East);
        Assert.Same(cell, cell.North.South);
        // Neighbour links are expected to be reciprocal, while the new cell's south and its west
        // neighbour's north stay null.
        Assert.Null(cell.South);
        Assert.Null(cell.West.North);
    }

    [Fact]
    public void AssetsTakeTheLowVariantByQuality()
    {
        World w = World.Build();
        w.Manager.Quality = 2;
        IWCell cell = w.Manager.GetCell(0, 1, 0, 0, IWDirection.IWNorth);
        string[] names = new string[cell.Assets.Count];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = cell.Assets[i].name;
        }
        // At quality 2 only the second and third assets use the low variant, and the (Clone)
        // suffix comes from Unity instantiation.
        Assert.Equal(new[] { "Tree(Clone)", "TreeLow(Clone)", "TreeLow(Clone)", "Tree(Clone)" }, names);

        // Quality 0 must give the full variant where quality 2 gave the low one.
        w.Manager.Quality = 0;
        cell = w.Manager.GetCell(0, 1, 0, 0, IWDirection.IWNorth);
        Assert.Equal("Tree(Clone)", cell.Assets[1].name);
    }
}
