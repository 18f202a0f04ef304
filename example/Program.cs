using System;
using System.IO;
using UnityEngine;

// Runs the shipped level: starts the player in the fire depot, builds the minimap and drives east
// along the road, printing the player's cell and the loaded cells each time the cell changes.
public static class Program
{
    public static void Main()
    {
        World world = World.Build();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "IWExample");
        world.Start();
        IWMinimap map = world.AddMinimap();
        while (!map.IsReady())
        {
            Engine.RunFrame();
        }
        Console.WriteLine("Minimap tiles: " + string.Join(", ", IW.UnifiedIO.Directory.EnumerateFiles(string.Empty)));

        IWCell cell = null;
        while (world.Vehicle.transform.position.x < 2 * IWManager.CellSize)
        {
            world.Vehicle.transform.position += new Vector3(2, 0, 0);
            Engine.RunFrame();
            if (world.Player.Cell != cell)
            {
                cell = world.Player.Cell;
                Console.WriteLine("Player in cell " + cell.X + "_" + cell.Y + ", loaded: " + string.Join(" ", world.Manager.LoadedCells.Keys));
            }
        }

        world.Game.OnNavigateToDepot();
        Console.WriteLine("Route to the depot shown from " + cell.X + "_" + cell.Y);
    }
}
