using System.IO;
using UnityEngine;
using Xunit;

public class NavigationTests
{
    private static FireObjectData Fire(int number, int category)
    {
        FireObjectData fod = new FireObjectData();
        fod.Number = number;
        fod.Name = "Fire " + number;
        fod.Category = category;
        fod.FireTime = SSTools.Seconds() + 605;
        return fod;
    }

    private static SimpleGPSUI ShowGPS(World w)
    {
        w.Start();
        w.Game.Fires.Add(Fire(1, 4));
        w.Game.Fires.Add(Fire(7, 1));
        SimpleGPSUI gps = w.Menu.SimpleGPS;
        gps.Show(w.Game.Fires.ToArray(), 2);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        return gps;
    }

    private static void AssertClosed(SimpleGPSUI gps)
    {
        World.Frames(20);
        Assert.False(gps.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    private static bool Shown(IWCell cell, string arrow)
    {
        return GameManager.FindChildTransform(arrow + "0", cell.transform).gameObject.activeSelf;
    }

    [Fact]
    public void FuelButtonRoutesToTheFuelStation()
    {
        World w = World.Build();
        SimpleGPSUI gps = ShowGPS(w);
        UILabel label = (UILabel)gps.FireEmergencies[1].GetComponent<WidgetHelper>().Widgets[0];
        Assert.StartsWith("Fire 7, 0 km, 0:10:0", label.text);
        Assert.Equal(SSTools.darkgreen, label.color);
        Assert.False(gps.FireEmergencies[2].isEnabled);

        gps.OnNavigateFuel();
        IWCell start = w.Manager.LoadedCells["0_0"];
        IWCell crossing = w.Manager.LoadedCells["0_1"];
        Assert.True(Shown(start, "ExitTurnLeft"));
        Assert.True(Shown(crossing, "DirectionArrow"));
        Assert.Equal(90f, crossing.DirectionArrow.transform.localEulerAngles.y, 3);
        AssertClosed(gps);

        w.Vehicle.transform.position = crossing.Transf.position;
        World.Frames(2);
        Assert.True(Shown(w.Manager.LoadedCells["0_2"], "EnterLeftArrow"));
    }

    [Fact]
    public void DepotButtonRoutesToTheDepotAndHidingEndsIt()
    {
        World w = World.Build();
        SimpleGPSUI gps = ShowGPS(w);
        gps.OnNavigateDepot();
        Assert.Equal(0f, w.Manager.LoadedCells["1_0"].DirectionArrow.transform.localEulerAngles.y, 3);
        AssertClosed(gps);

        w.Vehicle.transform.position = w.Manager.LoadedCells["1_0"].Transf.position;
        World.Frames(2);
        IWCell depot = w.Manager.LoadedCells["2_0"];
        Assert.True(Shown(depot, "EnterTurnLeft"));
        w.Manager.HideDirectionArrows();
        Assert.False(Shown(depot, "EnterTurnLeft"));
        Assert.False(Shown(w.Manager.LoadedCells["1_0"], "DirectionArrow"));
    }

    [Fact]
    public void FireButtonRoutesToTheFireAndSetsItsDistance()
    {
        World w = World.Build();
        SimpleGPSUI gps = ShowGPS(w);
        gps.FireEmergencies[0].OnClick();
        Assert.Equal(0.324f, w.Game.Fires[0].LastGPSDistance, 3);
        Assert.Equal(0f, w.Game.Fires[1].LastGPSDistance);
        AssertClosed(gps);

        w.Vehicle.transform.position = w.Manager.LoadedCells["0_1"].Transf.position;
        World.Frames(2);
        IWRoundabout roundabout = (IWRoundabout)w.Manager.LoadedCells["1_1"];
        Assert.True(roundabout.Arrows[1].activeSelf);
    }

    [Fact]
    public void NoRouteThroughAnExitThatItsNeighbourLacks()
    {
        string level = Path.Combine(Path.GetTempPath(), "mismatch.txt");
        File.WriteAllText(level, "version 1\ncell 0 0 0 6 E\ncell 0 1 0 4 N\n");
        World w = World.Build(level);
        w.Start();
        w.Game.OnNavigateToFuel();
        Assert.False(Shown(w.Manager.LoadedCells["0_0"], "ExitTurnLeft"));
        Assert.False(Shown(w.Manager.LoadedCells["0_1"], "EnterLeftArrow"));
    }

    [Fact]
    public void EachCellKindShowsOneArrowForItsTurn()
    {
        World w = World.Build();
        IWRTIntersection crossing = (IWRTIntersection)w.Manager.GetCell(0, 1, 0, -1, IWDirection.IWEast);
        crossing.ShowDirectionArrow(IWDirection.IWEast, IWDirection.IWNorth);
        Assert.True(crossing.ArrowOff.activeSelf);
        crossing.ShowDirectionArrow(IWDirection.IWWest, IWDirection.IWEast);
        Assert.False(crossing.ArrowOff.activeSelf);
        Assert.True(crossing.DirectionArrow.activeSelf);

        IWRoundabout roundabout = (IWRoundabout)w.Manager.GetCell(1, 1, 0, -1, IWDirection.IWEast);
        roundabout.ShowDirectionArrow(IWDirection.IWWest, IWDirection.IWWest);
        Assert.True(roundabout.Arrows[3].activeSelf);
        Assert.Equal(90f, roundabout.Arrows[3].transform.localEulerAngles.y, 3);
        roundabout.ShowDirectionArrow(IWDirection.IWSouth, IWDirection.IWWest);
        Assert.False(roundabout.Arrows[3].activeSelf);
        Assert.True(roundabout.Arrows[2].activeSelf);

        IWOverpassIntersection overpass = (IWOverpassIntersection)w.Manager.GetCell(1, 2, 0, -1, IWDirection.IWEast);
        overpass.ShowDirectionArrow(IWDirection.IWNorth, IWDirection.IWSouth);
        overpass.ShowDirectionArrow(IWDirection.IWNorth, IWDirection.IWSouth);
        Assert.True(overpass.ArrowStraightR.activeSelf);
        overpass.ShowDirectionArrow(IWDirection.IWWest, IWDirection.IWNorth);
        Assert.False(overpass.ArrowStraightR.activeSelf);
        Assert.True(overpass.ArrowLeftOn.activeSelf);

        IWFuelStationCell fuel = (IWFuelStationCell)w.Manager.GetCell(0, 2, 0, -1, IWDirection.IWEast);
        fuel.ShowFuelEntryDirection(IWDirection.IWNorth);
        fuel.ShowFuelExitDirection(IWDirection.IWWest);
        Assert.True(fuel.EnterRightArrow.activeSelf && fuel.ExitRightArrow.activeSelf);
        fuel.HideDirectionArrow();
        Assert.False(fuel.EnterRightArrow.activeSelf || fuel.ExitRightArrow.activeSelf);
    }
}
