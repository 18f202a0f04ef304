/*
 * Builds a runnable scene for the interworld level in code: blank prefabs for each cell and asset
 * kind the level file indexes, the game manager and its menu dialogs, a climate object and the
 * player vehicle. Make creates objects, and Fill gives any null public art or widget field a new
 * child placeholder, so the game scripts find non-null references. Build first destroys all root
 * objects. It then creates each part inactive, sets its fields and activates it last, because
 * Unity delays Awake until activation and IWManager.Awake reads its prefab arrays. The expected
 * order is Build, then Start, then AddMinimap.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.Effects;

// The host's part, as a Unity scene would hold it: the prefabs that the shipped level names, the
// game manager, the menu, the climate, the world and the player's vehicle, built in code.
public class World
{
    /// <summary>
    /// Handles to what Build creates; Player is the IWPlayer on Vehicle, and Vehicle is also set as
    /// the game manager's LocalVehicle.
    /// </summary>
    public IWGameManager Game;
    public IWManager Manager;
    public GameMenuHelper Menu;
    public IWClimate Climate;
    public GameObject Vehicle;
    public IWPlayer Player;

    /// <summary>
    /// Fill makes a placeholder for a field only when its type, or its array element type, is one
    /// of these types or derives from one, or is GameObject.
    /// </summary>
    private static readonly Type[] _placeholders = { typeof(UIWidget), typeof(UIButton), typeof(UITweener), typeof(UIPanel), typeof(UIFollowTarget), typeof(HUDText), typeof(AudioSource), typeof(Animator), typeof(ParticleSystem), typeof(Light), typeof(Camera) };

    /// <summary>
    /// The active state is set before any component is added, so an inactive object's components do
    /// not get Awake until it is activated. Each added component is passed through Fill.
    /// </summary>
    public static GameObject Make(string name, Transform parent, bool active, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.transform.parent = parent;
        foreach (Type t in components)
        {
            Fill(go.AddComponent(t));
        }
        return go;
    }

    // Fills the empty art and widget fields with blank placeholders: hidden objects, plain widgets.
    public static void Fill(Component c)
    {
        // Only public instance fields are examined; private references are left untouched.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Fields that already hold a value are kept. A type matching neither GameObject nor
            // any placeholder type is skipped.
            if (f.GetValue(c) != null || (t != typeof(GameObject) && Array.Find(_placeholders, delegate(Type p) { return p.IsAssignableFrom(t); }) == null))
            {
                continue;
            }
            // An array field gets four items and a single field gets one; for example, a
            // GameObject[] field named Effects becomes Effects0 to Effects3.
            Array items = Array.CreateInstance(t, f.FieldType.IsArray ? 4 : 1);
            for (int i = 0; i < items.Length; i++)
            {
                // GameObject placeholders are created inactive, so they stay hidden. Component
                // placeholders are created active, and each sits on a child of the filled
                // component.
                GameObject go = Make(f.Name + i, c.transform, t != typeof(GameObject));
                // A GameObject field stores the object itself; any other field gets a component of
                // its own type added to that object. This added component is not filled in turn.
                items.SetValue(t == typeof(GameObject) ? go : (object)go.AddComponent(t), i);
            }
            f.SetValue(c, f.FieldType.IsArray ? items : items.GetValue(0));
        }
    }

    /// <summary>
    /// Templates have no parent and stay inactive, so their scripts never wake. The main component
    /// is added after the extra ones and is then filled. IWManager instantiates these, and GetCell
    /// activates the copies.
    /// </summary>
    private static T Prefab<T>(string name, params Type[] components) where T : Component
    {
        GameObject go = Make(name, null, false, components);
        T main = (T)go.AddComponent(typeof(T));
        Fill(main);
        return main;
    }

    private static BoxCollider Box(string name, Transform parent, Vector3 size, string tag)
    {
        BoxCollider box = Make(name, parent, true, typeof(BoxCollider)).GetComponent<BoxCollider>();
        box.size = size;
        // Every box is a trigger except one tagged "DepotGround", which stays a solid collider.
        box.isTrigger = tag != "DepotGround";
        box.tag = tag;
        return box;
    }

    private static IWFire FirePrefab()
    {
        IWFire fire = Prefab<IWFire>("Fire");
        fire.Name = "Barn";
        // fire.Hose must already hold the placeholder that Fill created when Prefab built the
        // fire.
        ParticleSystem water = Make("Water", fire.Hose.transform, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule em = water.emission;
        em.rateOverTimeMultiplier = 750;
        fire.Hose.AddComponent<Hose>().hoseWaterSystems = new ParticleSystem[] { water };
        // Trigger volume of 20 by 4 by 20 around the fire, carrying FireTriggerHelper.
        Box("Trigger", fire.transform, new Vector3(20, 4, 20), "Untagged").gameObject.AddComponent<FireTriggerHelper>();
        IWFire.FireLod lod = new IWFire.FireLod();
        // The LOD's object starts hidden.
        lod.LodObject = Make("Lod0", fire.transform, false);
        lod.FireCam = Make("FireCam", fire.transform, true, typeof(Camera)).GetComponent<Camera>();
        lod.FireCam.enabled = false;
        lod.FireCam.transform.localPosition = new Vector3(0, 2, -20);
        lod.HoseLocation = Make("HoseLocation", fire.transform, true).transform;
        lod.HoseLocation.localPosition = new Vector3(0, 2, -15);
        IWFire.Fire f = new IWFire.Fire();
        f.MinHealth = 100;
        f.MaxHealth = 100;
        // A 6 by 6 by 6 trigger box, under the hidden LOD object, with its flames beneath it.
        f.FireCollider = Box("FireCollider", lod.LodObject.transform, new Vector3(6, 6, 6), "Untagged").gameObject.AddComponent<WaterParticles>();
        f.Particles = new ParticleSystem[] { Make("Flames", f.FireCollider.transform, true, typeof(ParticleSystem), typeof(Renderer)).GetComponent<ParticleSystem>() };
        lod.Fires = new IWFire.Fire[] { f };
        fire.Lods = new IWFire.FireLod[] { lod };
        return fire;
    }

    /// <summary>
    /// Three targets are placed 10 apart at local z -10, 0 and 10 and chained 0 to 1 to 2; target 2
    /// has no next target. The pedestrian starts on target 0, heading for target 1.
    /// </summary>
    private static IWAsset PedestrianPrefab()
    {
        IWAsset route = Prefab<IWAsset>("Pedestrians");
        IWNPCTarget[] targets = new IWNPCTarget[3];
        for (int i = 0; i < 3; i++)
        {
            targets[i] = Make("Target" + i, route.transform, true).AddComponent<IWNPCTarget>();
            targets[i].transform.localPosition = new Vector3(0, 0, i * 10 - 10);
        }
        targets[0].NextTargets = new NPCMovementTarget[] { targets[1] };
        targets[1].NextTargets = new NPCMovementTarget[] { targets[2] };
        IWNPCMovement npc = Make("Pedestrian", route.transform, true, typeof(Animator)).AddComponent<IWNPCMovement>();
        npc.transform.localPosition = targets[0].transform.localPosition;
        npc.Target = targets[1];
        return route;
    }

    private static Transform Dialog(Type type, Transform parent)
    {
        // Inactive object named after the dialog type, carrying a TweenAlpha and the dialog
        // itself; Fill covers the dialog's placeholder fields.
        return Make(type.Name, parent, false, typeof(TweenAlpha), type).transform;
    }

    private static GameMenuHelper BuildMenu()
    {
        // The menu root stays inactive until every dialog and helper field is set, and is
        // activated at the end.
        GameObject menu = Make("GameMenu", null, false);
        Transform help = Dialog(typeof(HelpUI), menu.transform);
        // AdLbl is the placeholder Fill made; it is moved under a new button on the dialog.
        help.GetComponent<HelpUI>().AdLbl.transform.parent = Make("AdButton", help, true, typeof(UIButton)).transform;
        Transform reward = Dialog(typeof(RewardUI), menu.transform);
        reward.GetComponent<RewardUI>().AdLbl.transform.parent = Make("AdButton", reward, true, typeof(UIButton)).transform;
        // ProgressScroller is not a placeholder type, so Fill leaves these fields empty; each one
        // gets its own child object here.
        foreach (FieldInfo f in typeof(RewardUI).GetFields())
        {
            if (f.FieldType == typeof(ProgressScroller))
            {
                f.SetValue(reward.GetComponent<RewardUI>(), Make(f.Name, reward, true, typeof(ProgressScroller)).GetComponent<ProgressScroller>());
            }
        }
        Transform gps = Dialog(typeof(SimpleGPSUI), menu.transform);
        // Loops over the emergency buttons Fill placed. Each gets a Tag, a click handler that
        // calls OnNavigateFire, and a label and an icon widget.
        foreach (UIButton b in gps.GetComponent<SimpleGPSUI>().FireEmergencies)
        {
            b.gameObject.AddComponent<Tag>();
            EventDelegate.Add(b.onClick, gps.GetComponent<SimpleGPSUI>().OnNavigateFire);
            b.gameObject.AddComponent<WidgetHelper>().Widgets = new UIWidget[] { Make("Label", b.transform, true, typeof(UILabel)).GetComponent<UILabel>(), Make("Icon", b.transform, true, typeof(UISprite)).GetComponent<UISprite>() };
        }
        Make("FireUI", menu.transform, false, typeof(FireUI));
        GameMenuHelper helper = menu.AddComponent<GameMenuHelper>();
        helper.Help = help.GetComponent<HelpUI>();
        helper.Reward = reward.GetComponent<RewardUI>();
        helper.SimpleGPS = gps.GetComponent<SimpleGPSUI>();
        // The true argument includes inactive children, which is needed because the FireUI object
        // was created inactive.
        helper.Fire = menu.GetComponentInChildren<FireUI>(true);
        // Fill runs after the dialogs are assigned, so only fields that are still null receive
        // placeholders.
        Fill(helper);
        menu.SetActive(true);
        return helper;
    }

    /// <summary>
    /// FindObjectsOfTypeAll also finds inactive objects, so every root from an earlier build is
    /// destroyed, and its children with it.
    /// </summary>
    public static World Build(string savePath = null)
    {
        foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (go.transform.parent == null)
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
        }

        World w = new World();
        // The manager stays inactive until GameDataPrefab is assigned.
        GameObject gm = Make("GameManager", null, false, typeof(PerformanceStats));
        w.Game = gm.AddComponent<IWGameManager>();
        w.Game.GameDataPrefab = Make("GameData", null, true);
        w.Game.GameDataPrefab.AddComponent<GameDataProperties>().DepotMods = new int[] { 1, 0, 1, 0 };
        gm.SetActive(true);
        w.Menu = BuildMenu();
        w.Climate = Make("Climate", null, true, typeof(IWClimate)).GetComponent<IWClimate>();

        // IWManager.Awake loads the level and maps LowQuality by prefab index, so this object is
        // activated only after both arrays are set.
        GameObject world = Make("Interworld", null, false);
        w.Manager = world.AddComponent<IWManager>();
        // A null savePath keeps the default path, which Awake resolves under Application.dataPath.
        w.Manager.SavePath = savePath ?? w.Manager.SavePath;
        // The level file's cell prefab numbers index this array by position. For example, 5 is
        // DepotCell and 6 is FireDepotCell.
        w.Manager.CellPrefabs = new IWCell[] { Prefab<IWCell>("Road"), Prefab<IWRTIntersection>("RTIntersection"), Prefab<IWRoundabout>("Roundabout"), Prefab<IWOverpassIntersection>("Overpass"), Prefab<IWFuelStationCell>("FuelStationCell"), Prefab<IWDepotCell>("DepotCell"), Prefab<IWFireDepotCell>("FireDepotCell") };
        foreach (IWCell cell in w.Manager.CellPrefabs)
        {
            // Each cell template gets a waypoint; Start passes the waypoint of cell 0_0 to
            // Player.Initialize.
            Make("Waypoint", cell.transform, true, typeof(TrafficWaypoint));
        }
        IWDepot depot = Prefab<IWDepot>("Depot");
        depot.DepConf = Make("DepotConfigurator", depot.transform, true, typeof(DepotConfigurator)).GetComponent<DepotConfigurator>();
        Box("Ground", depot.transform, new Vector3(40, 1, 40), "DepotGround").transform.localPosition = new Vector3(0, -0.5f, 0);
        IWCarWash carwash = Prefab<IWCarWash>("CarWash", typeof(BoxCollider));
        IWFuelStation fuel = Prefab<IWFuelStation>("FuelStation", typeof(BoxCollider));
        IWAsset tree = Prefab<IWAsset>("Tree");
        // With Far, GetCell shows a tree at any cell distance.
        tree.DrawDistance = IWHelper.Distance.Far;
        // Asset numbers in the level index this order: 0 fire, 1 depot, 2 carwash, 3 fuel station,
        // 4 pedestrians, 5 tree, 6 TreeLow.
        w.Manager.AssetPrefabs = new IWAsset[] { FirePrefab(), depot, carwash, fuel, PedestrianPrefab(), tree, Prefab<IWAsset>("TreeLow") };
        // Awake turns this entry into the pair normal 5, low 6.
        w.Manager.LowQuality = new IWQualityData[] { new IWQualityData() };
        w.Manager.LowQuality[0].Normal = tree;
        w.Manager.LowQuality[0].Low = w.Manager.AssetPrefabs[6];
        world.SetActive(true);

        // The vehicle stays inactive until Start.
        w.Vehicle = Make("Vehicle", null, false, typeof(Rigidbody), typeof(Drivetrain), typeof(GamepadPlayerInput), typeof(VehicleInputManager), typeof(ReverseLights));
        w.Vehicle.tag = "IWTrigger";
        w.Vehicle.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
        w.Vehicle.transform.position = new Vector3(0, 0.5f, 0);
        VehicleInputManager vim = w.Vehicle.GetComponent<VehicleInputManager>();
        vim.CameraScript = Make("Camera", w.Vehicle.transform, true, typeof(Camera)).GetComponent<Camera>();
        // Water and capacity both start at 500.
        vim.Water = vim.WaterCapacity = 500;
        w.Vehicle.GetComponent<ReverseLights>().ReverseMat = new Material();
        w.Player = w.Vehicle.AddComponent<IWPlayer>();
        // CarGameManager.Start, which Unity runs on the next frame, reads the GamepadPlayerInput
        // from this vehicle.
        w.Game.LocalVehicle = w.Vehicle;
        return w;
    }

    // Builds the minimap over the level (a camera that fills a 64 pixel target per cell).
    public IWMinimap AddMinimap()
    {
        IWMinimap map = Make("Minimap", null, false, typeof(IWMinimap)).GetComponent<IWMinimap>();
        // A square render target of map.Size pixels; _cam is expected to be the placeholder camera
        // Fill created.
        map._cam.targetTexture = new RenderTexture(map.Size, map.Size, 24);
        map._cam.backgroundColor = new Color(0.2f, 0.4f, 0.2f);
        map.MinimapParent = Make("MapParent", map.MinimapPanel.transform, true).transform;
        // The tile template stays inactive; each tile is MapTexSize pixels square and pivoted at
        // its bottom-left corner.
        map.MinimapCellPrefab = Make("MapTile", null, false, typeof(UITexture));
        map.MinimapCellPrefab.GetComponent<UITexture>().width = map.MapTexSize;
        map.MinimapCellPrefab.GetComponent<UITexture>().height = map.MapTexSize;
        map.MinimapCellPrefab.GetComponent<UITexture>().pivot = UIWidget.Pivot.BottomLeft;
        map.gameObject.SetActive(true);
        return map;
    }

    // Starts the player in the fire depot cell.
    public void Start()
    {
        Vehicle.SetActive(true);
        // The level must contain cell 0_0. A distance of 0 treats the cell as the player's own, so
        // it is registered as loaded and all its assets are shown.
        IWCell cell = Manager.GetCell(0, 0, Manager.Cells["0_0"].altitude, 0, IWDirection.IWNorth);
        Player.Initialize(cell, cell.GetComponentInChildren<TrafficWaypoint>());
        // Runs one frame so the newly active objects receive their Start and Update calls.
        Engine.RunFrame();
    }

    /// <summary>
    /// Runs count frames; a count of zero or less runs none.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
        }
    }
}
