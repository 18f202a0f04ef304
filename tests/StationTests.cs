using UnityEngine;
using Xunit;

public class StationTests
{
    [Fact]
    public void FuelButtonShowsWhileAVehicleIsAtTheStation()
    {
        World w = World.Build();
        w.Start();
        IWAsset station = w.Manager.GetCell(0, 2, 0, -1, IWDirection.IWEast).Assets[0];
        Collider car = w.Vehicle.GetComponent<Collider>();
        GameObject button = w.Menu.FuelBtn.gameObject;
        station.SendMessage("OnTriggerEnter", car);
        station.SendMessage("OnTriggerEnter", car);
        station.SendMessage("OnTriggerExit", car);
        Assert.True(button.activeSelf);
        station.SendMessage("OnTriggerExit", car);
        Assert.False(button.activeSelf);
        station.SendMessage("OnTriggerEnter", car);
        Assert.True(button.activeSelf);
    }

    [Fact]
    public void CarwashButtonShowsOnlyForTheVehicleTrigger()
    {
        World w = World.Build();
        w.Start();
        IWAsset carwash = w.Manager.GetCell(2, 2, 0, -1, IWDirection.IWEast).Assets[0];
        GameObject button = w.Menu.CarwashBtn.gameObject;
        button.SetActive(false);
        Collider wheel = World.Make("Wheel", w.Vehicle.transform, true, typeof(BoxCollider)).GetComponent<Collider>();
        carwash.SendMessage("OnTriggerEnter", wheel);
        Assert.False(button.activeSelf);
        carwash.SendMessage("OnTriggerEnter", w.Vehicle.GetComponent<Collider>());
        Assert.True(button.activeSelf);
        carwash.SendMessage("OnTriggerExit", w.Vehicle.GetComponent<Collider>());
        Assert.False(button.activeSelf);
    }

    private static IWDepot EnterDepot(World w, bool doorOpen)
    {
        w.Start();
        w.Climate.SetTime(0.25f);
        w.Vehicle.transform.position = new Vector3(0, 0.5f, IWManager.CellSize);
        Engine.RunFrame();
        IWDepot depot = (IWDepot)w.Manager.LoadedCells["2_0"].Assets[0];
        if (doorOpen)
        {
            depot.OperateDoor(true);
        }
        w.Vehicle.transform.position = new Vector3(0, 0.5f, 2 * IWManager.CellSize);
        Engine.RunFrame(1.1f);
        return depot;
    }

    [Fact]
    public void ShutDepotHidesTheWorldUntilTheVehicleLeaves()
    {
        World w = World.Build();
        IWDepot depot = EnterDepot(w, false);
        Assert.Null(w.Player.Cell.South);
        Assert.False(w.Manager.LoadedCells.ContainsKey("1_0"));
        Engine.RunFrame();
        Assert.Equal(0.5f, w.Climate.TimeOfDay);
        Assert.False(w.Climate.Effects[0].activeSelf);
        Assert.True(depot.DepConf.Mods[0].activeSelf && depot.DepConf.Mods[2].activeSelf);
        Assert.False(depot.DepConf.Mods[1].activeSelf);
        Assert.True(depot.DepConf.Audio.isPlaying);

        depot.OperateDoor(true);
        Assert.True(depot.Door.GetBool("Open") && depot.DoorAudio.isPlaying);
        w.Vehicle.transform.position = new Vector3(0, 0.5f, IWManager.CellSize);
        Engine.RunFrame(1.1f);
        float restored = w.Climate.TimeOfDay;
        Assert.InRange(restored, 0.25f, 0.26f);
        Engine.RunFrame();
        Assert.True(w.Climate.TimeOfDay > restored);
        Assert.True(w.Climate.Effects[0].activeSelf);
        Assert.False(depot.DepConf.Audio.isPlaying);
        w.Vehicle.transform.position = Vector3.zero;
        Engine.RunFrame();
        Assert.Equal("0_0 0_1 1_0", string.Join(" ", new System.Collections.Generic.SortedSet<string>(w.Manager.LoadedCells.Keys)));
        Assert.Same(w.Player.Cell, w.Player.Cell.North.South);
    }

    [Fact]
    public void OpenDepotShowsItsInteriorAndKeepsTheNeighbours()
    {
        World w = World.Build();
        IWDepot depot = EnterDepot(w, true);
        Assert.NotNull(w.Player.Cell.South);
        Assert.True(depot.InternalObjects[0].activeSelf);
        Assert.False(depot.OutsideObjects[0].activeSelf);
        Assert.True(w.Climate.TimeOfDay > 0.25f);
    }
}
