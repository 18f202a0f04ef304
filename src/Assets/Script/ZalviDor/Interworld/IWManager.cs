/*
 * Loads the level grid from a text file and keeps a window of live cells around the player. The
 * player's cell and its four neighbours are instantiated from prefabs and linked, and all other
 * cells are destroyed. Awake must run after the prefab arrays and LowQuality are set, because it
 * loads the file and maps low-quality variants by prefab index. Cells are keyed "x_y". Navigate
 * searches the parsed data rather than the live cells and stores the route; each loaded cell, and
 * each cell GetCell loads later, then shows its part of the route.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class IWManager : MonoBehaviour
{
    /// <summary>
    /// Each cell's side in world units; Navigate divides by 1000 to report kilometres.
    /// </summary>
    public const float CellSize = 108f;

    public string SavePath = "Levels/Interworld.txt";
    public IWCell[] CellPrefabs;
    public IWAsset[] AssetPrefabs;
    /// <summary>
    /// Defaults to an empty array, so Awake's mapping loop runs zero times when nothing is
    /// assigned.
    /// </summary>
    public IWQualityData[] LowQuality = new IWQualityData[0];
    public int Quality;

    /// <summary>
    /// _cells holds every cell in the file, _loaded holds the live cells, both by key; _quality is
    /// keyed by the normal prefab index.
    /// </summary>
    private Dictionary<string, IWCellData> _cells = new Dictionary<string, IWCellData>();
    private Dictionary<string, IWCell> _loaded = new Dictionary<string, IWCell>();
    private Dictionary<int, IWQuality> _quality = new Dictionary<int, IWQuality>();
    /// <summary>
    /// Keys from the player's cell to the target; the list is empty when no route is shown.
    /// </summary>
    private List<string> _route = new List<string>();
    private IWCell _playerCell;
    private int _levelVersion;

    /// <summary>
    /// Offsets per IWDirection: north is x + 1 and east is y + 1. For example, east of 3_5 is 3_6.
    /// </summary>
    private static readonly int[] _stepX = { 1, 0, -1, 0 };
    private static readonly int[] _stepY = { 0, 1, 0, -1 };
    private static IWManager _instance;

    public static IWManager Instance { get { return _instance; } }
    public Dictionary<string, IWCellData> Cells { get { return _cells; } }
    public Dictionary<string, IWCell> LoadedCells { get { return _loaded; } }
    public int LevelVersion { get { return _levelVersion; } }

    void Awake()
    {
        _instance = this;
        // File.ReadAllLines throws if the level file is missing.
        Load(Path.Combine(Application.dataPath, SavePath));
        foreach (IWQualityData q in LowQuality)
        {
            int normal = Array.IndexOf(AssetPrefabs, q.Normal);
            // For the example level, this maps Tree at index 5 to TreeLow at index 6. A prefab
            // that is not in AssetPrefabs gives index -1.
            _quality[normal] = new IWQuality(normal, Array.IndexOf(AssetPrefabs, q.Low));
        }
    }

    // Lines: "version N", "cell x y altitude prefab exits" (exits: the letters of N, E, S, W or -),
    // then that cell's "asset prefab lx ly lz custom...".
    private void Load(string path)
    {
        IWCellData cell = null;
        foreach (string line in File.ReadAllLines(path))
        {
            // A null separator splits on any whitespace and drops empty parts, so runs of spaces
            // or tabs are accepted.
            string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped.
            if (p.Length == 0 || p[0].StartsWith("#"))
            {
                continue;
            }

            if (p[0] == "version")
            {
                _levelVersion = int.Parse(p[1]);
            }
            else if (p[0] == "cell")
            {
                cell = new IWCellData();
                cell.altitude = int.Parse(p[3]);
                cell.prefab = int.Parse(p[4]);
                for (int d = 0; d < 4; d++)
                {
                    // A letter that is present opens that side. For example, "NE" sets exits 0 and
                    // 1, and "-" opens none.
                    cell.exits[d] = p[5].IndexOf("NESW"[d]) >= 0;
                }
                // Dictionary.Add throws if the same x and y appear twice.
                _cells.Add(p[1] + "_" + p[2], cell);
            }
            else if (p[0] == "asset")
            {
                IWAssetData asset = new IWAssetData();
                asset.prefab = int.Parse(p[1]);
                // The invariant culture parses "1.5" the same way in every locale.
                asset.position = new Vector3(float.Parse(p[2], CultureInfo.InvariantCulture), float.Parse(p[3], CultureInfo.InvariantCulture), float.Parse(p[4], CultureInfo.InvariantCulture));
                for (int i = 5; i < p.Length; i++)
                {
                    // Custom values are kept as strings; OnNavigateToFire converts the first one
                    // to an int.
                    asset.custom.Add(p[i]);
                }
                // An asset line joins the most recent cell line above it, so at least one cell
                // line must come first.
                cell.assets.Add(asset);
            }
        }
    }

    public static IWDirection GetOppositeDirection(IWDirection dir)
    {
        // For example, east (1) gives (1 + 2) % 4 = 3, which is west.
        return (IWDirection)(((int)dir + 2) % 4);
    }

    private static string Key(int x, int y)
    {
        return x + "_" + y;
    }

    private static string Key(IWCell cell)
    {
        return Key(cell.X, cell.Y);
    }

    private static string NeighbourKey(string key, int dir)
    {
        // The key is split at its first underscore, so negative coordinates parse. For example,
        // "-1_2" stepping east becomes "-1_3".
        int pos = key.IndexOf("_");
        return Key(int.Parse(key.Substring(0, pos)) + _stepX[dir], int.Parse(key.Substring(pos + 1)) + _stepY[dir]);
    }

    // distance: cells from the player's cell; -1 loads the cell apart from the player, all assets shown.
    public IWCell GetCell(int x, int y, int altitude, int distance, IWDirection direction)
    {
        // Throws if the level has no cell at x, y; UpdatePlayerCell checks _cells before calling.
        IWCellData data = _cells[Key(x, y)];
        // The copy of an inactive template is also inactive; it is activated only after IsLoading
        // and the grid fields are set.
        IWCell cell = Instantiate(CellPrefabs[data.prefab]);
        cell.IsLoading = true;
        cell.Data = data;
        cell.X = x;
        cell.Y = y;
        // Grid y maps to world x, grid x to world z, and altitude to world y. For example, cell
        // 2_3 sits at (324, altitude, 216).
        cell.Transf.position = new Vector3(y * CellSize, altitude, x * CellSize);
        cell.gameObject.SetActive(true);

        // Every quality entry is reset before this cell's assets are placed.
        foreach (IWQuality q in _quality.Values)
        {
            q.Reset();
        }
        foreach (IWAssetData ad in data.assets)
        {
            int id = ad.prefab;
            IWQuality q;
            if (_quality.TryGetValue(id, out q))
            {
                // An asset whose prefab has a low-quality entry uses the id returned for the
                // current Quality instead.
                id = q.GetNextPrefabId(Quality);
            }
            IWAsset asset = Instantiate(AssetPrefabs[id]);
            // Parenting the asset to the cell means destroying the cell also destroys its assets.
            asset.transform.parent = cell.Transf;
            asset.transform.localPosition = ad.position;
            asset.gameObject.SetActive(true);
            asset.DeSerializeCustom(ad.custom);
            // Far assets are always shown. Near assets are shown only at a distance of 1 or less,
            // which includes 0 and -1.
            asset.Show(asset.DrawDistance == IWHelper.Distance.Far || distance <= 1);
            cell.Assets.Add(asset);
        }

        foreach (IWNPCMovement npc in cell.GetComponentsInChildren<IWNPCMovement>())
        {
            npc.SetVisible(true);
        }

        // With distance -1, the cell is neither registered nor given a route arrow.
        if (distance >= 0)
        {
            _loaded[Key(x, y)] = cell;
            ShowRouteArrow(cell);
        }
        cell.IsLoading = false;
        return cell;
    }

    public void ReleaseCell(IWCell cell)
    {
        IWCell loaded;
        // The entry is removed only if it is this very object, so releasing a stale copy does not
        // drop a newer cell stored under the same key.
        if (_loaded.TryGetValue(Key(cell), out loaded) && loaded == cell)
        {
            _loaded.Remove(Key(cell));
        }
        // Clears each neighbour's link back to this cell before the cell is destroyed.
        for (int d = 0; d < 4; d++)
        {
            if (cell.Neighbours[d] != null)
            {
                cell.Neighbours[d].Neighbours[(int)GetOppositeDirection((IWDirection)d)] = null;
            }
        }
        Destroy(cell.gameObject);
    }

    // Keeps the player's cell and its four neighbours loaded and linked; releases every other cell.
    public void UpdatePlayerCell(IWCell cell, TrafficWaypoint waypoint)
    {
        _playerCell = cell;
        string key = Key(cell);
        // keep[0] is the player's key and keep[1] to keep[4] are the neighbour keys in direction
        // order; the second loop reads them as keep[d + 1].
        List<string> keep = new List<string>();
        keep.Add(key);
        for (int d = 0; d < 4; d++)
        {
            keep.Add(NeighbourKey(key, d));
        }
        // The keys are copied first because ReleaseCell removes entries from _loaded during the
        // loop.
        foreach (string k in new List<string>(_loaded.Keys))
        {
            if (!keep.Contains(k))
            {
                ReleaseCell(_loaded[k]);
            }
        }
        // Registers the player's cell even if it was created without being registered, for example
        // with distance -1.
        _loaded[key] = cell;

        for (int d = 0; d < 4; d++)
        {
            string nk = keep[d + 1];
            IWCellData data;
            if (!_cells.TryGetValue(nk, out data))
            {
                // When the level has no cell on this side, the cell's link for that direction is
                // left unset.
                continue;
            }
            IWCell neighbour;
            if (!_loaded.TryGetValue(nk, out neighbour))
            {
                // A neighbour that is already loaded is reused; a missing one is loaded at
                // distance 1, with all its assets shown.
                neighbour = GetCell(cell.X + _stepX[d], cell.Y + _stepY[d], data.altitude, 1, (IWDirection)d);
            }
            cell.Neighbours[d] = neighbour;
            neighbour.Neighbours[(int)GetOppositeDirection((IWDirection)d)] = cell;
        }
    }

    public void HideDirectionArrows()
    {
        _route.Clear();
        foreach (IWCell cell in _loaded.Values)
        {
            cell.HideDirectionArrow();
        }
    }

    // Breadth-first from the player's cell through matching exits to the nearest target cell; shows
    // the arrows of the route. Returns the route's length in km, or -1 when no target is reachable.
    public float Navigate(Predicate<IWCellData> isTarget)
    {
        // The old route and its arrows are cleared first, so a failed search leaves nothing shown.
        HideDirectionArrows();
        string start = Key(_playerCell);
        Dictionary<string, string> from = new Dictionary<string, string>();
        Queue<string> queue = new Queue<string>();
        // from maps each reached key to the key it was reached from; the start maps to null, which
        // ends the walk back.
        from[start] = null;
        queue.Enqueue(start);
        while (queue.Count > 0)
        {
            string key = queue.Dequeue();
            // The start cell never counts as a target, even when it matches, so a found route has
            // at least two keys.
            if (key != start && isTarget(_cells[key]))
            {
                for (string k = key; k != null; k = from[k])
                {
                    // Inserting at the front orders _route from the start to the target.
                    _route.Insert(0, k);
                }
                foreach (IWCell cell in _loaded.Values)
                {
                    ShowRouteArrow(cell);
                }
                // For example, a route of 4 keys gives 3 × 108 / 1000 = 0.324 km.
                return (_route.Count - 1) * CellSize / 1000f;
            }
            for (int d = 0; d < 4; d++)
            {
                string nk = NeighbourKey(key, d);
                IWCellData next;
                // A step needs an exit on both sides, such as this cell's east exit and the next
                // cell's west exit, and the next cell must not have been reached yet.
                if (_cells[key].exits[d] && _cells.TryGetValue(nk, out next) && next.exits[(int)GetOppositeDirection((IWDirection)d)] && !from.ContainsKey(nk))
                {
                    from[nk] = key;
                    queue.Enqueue(nk);
                }
            }
        }
        return -1f;
    }

    /// <summary>
    /// Returns the direction from key to an adjacent key; a key that is not adjacent falls back to
    /// north.
    /// </summary>
    private IWDirection DirectionTo(string key, string other)
    {
        for (int d = 0; d < 4; d++)
        {
            if (NeighbourKey(key, d) == other)
            {
                return (IWDirection)d;
            }
        }
        return IWDirection.IWNorth;
    }

    private void ShowRouteArrow(IWCell cell)
    {
        // Cells that are not on the route get no arrow.
        int i = _route.IndexOf(Key(cell));
        if (i < 0)
        {
            return;
        }
        // The last cell has no exit, so its entry comes from the previous cell. The first cell's
        // entry is taken as the opposite of its exit.
        bool last = i == _route.Count - 1;
        IWDirection exit = last ? IWDirection.IWNorth : DirectionTo(_route[i], _route[i + 1]);
        IWDirection entry = i > 0 ? DirectionTo(_route[i], _route[i - 1]) : GetOppositeDirection(exit);
        IWFuelStationCell fuel = cell as IWFuelStationCell;
        IWDepotCell depot = cell as IWDepotCell;
        IWFireDepotCell fireDepot = cell as IWFireDepotCell;
        // At the target, fuel station and depot cells show an entry direction; a plain target cell
        // shows nothing.
        if (last)
        {
            if (fuel)
                fuel.ShowFuelEntryDirection(entry);
            if (depot)
                depot.ShowDepotEntryDirection(entry);
            if (fireDepot)
                fireDepot.ShowDepotEntryDirection(entry);
        }
        else if (i == 0 && (fuel || depot || fireDepot))
        {
            if (fuel)
                fuel.ShowFuelExitDirection(exit);
            if (depot)
                depot.ShowDepotExitDirection(exit);
            if (fireDepot)
                fireDepot.ShowDepotExitDirection(exit);
        }
        else
        {
            // Other cells on the route, including a plain start cell, show the standard arrow from
            // entry to exit.
            cell.ShowDirectionArrow(entry, exit);
        }
    }
}
