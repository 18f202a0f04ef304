/*
 * Builds a tiled top-down minimap of the level and then scrolls and rotates it around the player.
 * On its first Update the component reads every cell key from IWManager, finds the grid bounds and
 * starts a coroutine that fills one JPG per square block of cells, either by finding a cached file
 * with the current level version or by rendering each cell with an overhead camera. The coroutine
 * then creates one UI tile per block with its texture left unloaded. After that, Update moves all
 * tiles opposite to the player, turns the parent with the player's heading, and loads or frees
 * each tile's texture as it enters or leaves the panel's view.
 */
using IW;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One on-screen minimap tile; BasePos is its position before the player offset is added, and
/// TexX/TexY are its block indices.
/// </summary>
public class IWMinimapCellData
{
    public Transform MinimapCell;
    public Vector3 BasePos;
    public UITexture UITex;
    public IWMinimapTextureData TextureData;
    public int TexX;
    public int TexY;
}

/// <summary>
/// Holds a tile's texture, which stays null until the tile is visible, plus the cache file name it
/// is loaded from.
/// </summary>
public class IWMinimapTextureData
{
    public Texture2D tex;
    public bool cache;
    public string path;

    public IWMinimapTextureData(Texture2D t, bool c, string p)
    {
        tex = t;
        cache = c;
        path = p;
    }
}

public class IWMinimap : MonoBehaviour
{
    public Camera _cam;
    public int Size = 64;
    public int MapTexSize = 512;
    public GameObject MinimapCellPrefab;
    public Light SunLight;
    public UIPanel MinimapPanel;
    public Transform MinimapParent;
    public GameObject MinimapArrow;

    protected bool _done = false;
    protected bool _start = true;
    protected IWManager _iw;
    /// <summary>
    /// Cell keys still waiting to be baked; the coroutine empties it one block at a time, and
    /// Progress reads its size.
    /// </summary>
    protected BetterList<string> _keys = null;
    protected Dictionary<string, IWMinimapTextureData> _txs = new Dictionary<string, IWMinimapTextureData>();
    /// <summary>
    /// Cells per texture side; Start replaces it with MapTexSize / Size, e.g. 512 / 64 = 8.
    /// </summary>
    protected int _cntpertex = 32;
    /// <summary>
    /// Grid bounds start inverted so the first parsed key sets both ends of each range.
    /// </summary>
    protected int _minx = int.MaxValue;
    protected int _maxx = int.MinValue;
    protected int _miny = int.MaxValue;
    protected int _maxy = int.MinValue;
    protected BetterList<IWMinimapCellData> _minimapCells = new BetterList<IWMinimapCellData>();
    protected Vector3 _shift = Vector3.zero;
    protected string[] _cacheFiles = null;
    protected bool _fog;
    protected Color _sunColor;
    protected Color _ambientColor;

    private BetterList<string> _proclst = new BetterList<string>();
    /// <summary>
    /// Solid background fill, built once and copied into each newly rendered block so cells with no
    /// data show a flat colour.
    /// </summary>
    private Color32[] _backColor = null;
    private static IWMinimap _instance = null;
    private Texture2D _texture = null;

    public static IWMinimap Instance { get { return _instance; } }
    public int MinX { get { return _minx; } }
    public int MinY { get { return _miny; } }
    public int MaxX { get { return _maxx; } }
    public int MaxY { get { return _maxy; } }

    public bool IsReady()
    {
        return _done;
    }

    /// <summary>
    /// Share of cells already baked, e.g. 300 cells with 75 left gives 100 - 7500 / 300 = 75.
    /// </summary>
    public int Progress
    {
        get
        {
            if (_iw != null && _keys != null)
            {
                return 100 - _keys.Count*100 / _iw.Cells.Count;
            }
            
            return 0;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        _cntpertex = MapTexSize / Size;

        try
        {
            // An empty path lists the root of UnifiedIO storage; if this throws, _cacheFiles stays
            // null and every block is rendered instead of read from cache.
            _cacheFiles = UnifiedIO.Directory.EnumerateFiles(string.Empty);
        }
        catch (System.Exception ex)
        {
            Debug.Log("IWMinimap Start: "+ex.Message);
        }
    }

    /// <summary>
    /// Offsets add up and are subtracted from the player's position in Update.
    /// </summary>
    public void SetMapShift(Vector3 shift)
    {
        _shift += shift;
    }

    public Vector3 GetMapShift()
    {
        return _shift;
    }

    public void Show(bool show)
    {
        // Disabling the component also stops Update, so tiles neither move nor load textures while
        // hidden.
        enabled = show;
        MinimapPanel.cachedGameObject.SetActive(show);
        MinimapArrow.SetActive(show);
    }

    public void ShowArrow(bool show)
    {
        MinimapArrow.SetActive(show);
    }

    public bool IsVisible()
    {
        return MinimapPanel.cachedGameObject.activeSelf;
    }

    // Update is called once per frame
    void Update()
    {
        // Setup waits for the first Update, not Start, so IWManager.Instance and its cell table
        // are read one frame later.
        if (_start)
        {
            _start = false;

            _iw = IWManager.Instance;
            _keys = new BetterList<string>();

            foreach (string key in _iw.Cells.Keys)
            {
                _keys.Add(key);

                // Keys are split at the first underscore into grid x and y, so a key such as
                // "-3_7" yields x = -3 and y = 7.
                int pos = key.IndexOf("_");
                int x = int.Parse(key.Substring(0, pos));
                int y = int.Parse(key.Substring(pos + 1));

                if (x < _minx)
                    _minx = x;
                if (x > _maxx)
                    _maxx = x;

                if (y < _miny)
                    _miny = y;
                if (y > _maxy)
                    _maxy = y;
            }

            Debug.Log("Map size: " + (_maxx - _minx) + " x " + (_maxy - _miny) + ", min=(" + _minx + ", " + _miny + "), max=(" + _maxx + ", " + _maxy + ")");

            StartCoroutine(_CreateMinimap());
        }

        if (_done)
        {
            IWPlayer iwp = IWPlayer.Instance;
            if (iwp)
            {
                // World z maps to minimap x and negated world x to minimap y, scaled so one world
                // cell spans Size pixels; a player two cells along z moves every tile 2 * Size to
                // the right.
                Vector3 playerPos = iwp.Transf.position - _shift;
                Vector3 shiftPos = new Vector3(playerPos.z * Size / IWManager.CellSize, -playerPos.x * Size / IWManager.CellSize, 0);

                foreach (var data in _minimapCells)
                {
                    data.MinimapCell.localPosition = data.BasePos + shiftPos;
                }

                // Subtracting 90 degrees lines the player's yaw up with the swapped axes used for
                // the shift above.
                MinimapParent.localEulerAngles = new Vector3(0, 0, iwp.Transf.localEulerAngles.y - 90);

                foreach (var data in _minimapCells)
                {
                    if (MinimapPanel.IsVisible(data.UITex))
                    {
                        // Textures load only while the tile is visible; a failed read leaves tex
                        // null, so the load is tried and logged again on the next frame.
                        if (data.TextureData.tex == null)
                        {
                            Debug.Log("IWMinimap: loading " + data.TextureData.path);

                            try
                            {
                                byte[] bytes = UnifiedIO.File.ReadBytes(data.TextureData.path);

                                data.TextureData.tex = new Texture2D(MapTexSize, MapTexSize, TextureFormat.RGB24, false);
                                data.TextureData.tex.LoadImage(bytes);
                                data.TextureData.tex.Apply();
                                data.UITex.mainTexture = data.TextureData.tex;
                                data.UITex.enabled = true;
                            }
                            catch (Exception ex)
                            {
                                Debug.Log("IWMinimap loading: " + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        // Tiles outside the panel release their texture at once, so only the
                        // visible blocks are held in memory.
                        if (data.TextureData.tex != null)
                        {
                            data.UITex.mainTexture = null;
                            DestroyImmediate(data.TextureData.tex);
                            data.TextureData.tex = null;
                            data.UITex.enabled = false;
                        }
                    }
                }
            }
        }
    }

    IEnumerator _CreateMinimap()
    {
        // Fog, sun colour and ambient light are replaced with neutral values while baking and
        // restored at the end, so lighting and fog do not tint the captured map.
        _fog = RenderSettings.fog;
        RenderSettings.fog = false;
        _sunColor = SunLight.color;
        SunLight.color = Color.white;
        _ambientColor = RenderSettings.ambientLight;
        RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);

        // The cache prefix is the save file's name without folder or extension, in lower case,
        // e.g. "levels/Forest.lvl" gives "forest".
        string cacheFileName = _iw.SavePath.Substring(_iw.SavePath.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        cacheFileName = cacheFileName.Substring(0, cacheFileName.LastIndexOf(".")).ToLower();

        while (_keys.Count > 0)
        {
            // The last remaining key picks the block to process next; every key in that block is
            // removed below, so the loop always shrinks and ends.
            string dkey = _keys[_keys.Count-1];
            int pos = dkey.IndexOf("_");

            int x = int.Parse(dkey.Substring(0, pos));
            int y = int.Parse(dkey.Substring(pos + 1));

            // Block indices count x down from _maxx and y up from _miny, so both are zero or more;
            // with _maxx = 20, x = 5 and 8 cells per side, texx0 = 15 / 8 = 1.
            int texx0 = (_maxx - x) / _cntpertex;
            int texy0 = (y - _miny) / _cntpertex;

            string texkey = texx0 + "_" + texy0;
            string testname = cacheFileName + texkey + "-";

            bool mmfileFound = false;
            if (_cacheFiles != null)
            {
                foreach (string cf in _cacheFiles)
                {
                    // A cache name has the form prefix + block key + "-" + level version + ".jpg";
                    // only the first file whose name contains the prefix and block key is checked.
                    if (cf.ToLower().IndexOf(testname) >= 0)
                    {
                        int pos1 = cf.LastIndexOf("-");
                        // The version is the text between the last '-' and the last '.'; a
                        // mismatch deletes the stale file and the block is rendered again.
                        string fileVer = cf.Substring(pos1 + 1, cf.LastIndexOf(".") - pos1 - 1);
                        if (IWManager.Instance.LevelVersion == int.Parse(fileVer))
                        {
                            mmfileFound = true;
                            break;
                        }
                        else
                        {
                            mmfileFound = false;

                            try
                            {
                                UnifiedIO.File.Delete(cf);
                            }
                            catch (Exception ex)
                            {
                                Debug.Log("IWMinimap delete: " + ex.Message);
                            }
                            break;
                        }
                    }
                }
            }

            if (!mmfileFound)
            {
                if (_texture == null)
                {
                    _texture = new Texture2D(MapTexSize, MapTexSize, TextureFormat.RGB24, false);
                }

                if (_backColor == null)
                {
                    _backColor = new Color32[MapTexSize * MapTexSize];
                    for (int idx = 0; idx < _backColor.Length; idx++)
                    {
                        Color32 col32 = _backColor[idx];
                        col32.a = 255;
                        col32.r = 113;
                        col32.g = 130;
                        col32.b = 93;

                        _backColor[idx] = col32;
                    }
                }
                _texture.SetPixels32(_backColor);

                // Every key is scanned, and cells of the current block are streamed in, filmed
                // from 100 units above and released again one at a time.
                for (int i = 0; i < _keys.Count; i++)
                {
                    dkey = _keys[i];
                    pos = dkey.IndexOf("_");

                    x = int.Parse(dkey.Substring(0, pos));
                    y = int.Parse(dkey.Substring(pos + 1));

                    int texx = (_maxx - x) / _cntpertex;
                    int texy = (y - _miny) / _cntpertex;

                    if (texx == texx0 && texy == texy0)
                    {
                        _proclst.Add(dkey);

                        // Remainders give the cell's slot in the block, e.g. 15 % 8 = 7 for the
                        // example above.
                        int offx = (_maxx - x) % _cntpertex;
                        int offy = (y - _miny) % _cntpertex;

                        IWCellData cd = _iw.Cells[dkey];
                        IWCell cell = _iw.GetCell(x, y, cd.altitude, -1, IWDirection.IWEast);

                        _cam.transform.parent = cell.Transf;
                        _cam.transform.localPosition = new Vector3(0, 100, 0);

                        // Waiting for the end of the frame lets the camera render from its new
                        // place before its target texture is read.
                        yield return new WaitForEndOfFrame();

                        RenderMapCell(_texture, offx, offy);

                        _cam.transform.parent = null;

                        _iw.ReleaseCell(cell);
                    }
                }

                // Keys are removed only after the scan so indices in _keys do not shift while it
                // is being walked.
                foreach (string pkey in _proclst) _keys.Remove(pkey);
                _proclst.Clear();

                byte[] data = _texture.EncodeToJPG();
                try
                {
                    // The file is written under the same name that the texture record below loads
                    // from.
                    UnifiedIO.File.WriteBytes(cacheFileName + texkey + "-" + _iw.LevelVersion + ".jpg", data);
                }
                catch (Exception ex)
                {
                    Debug.Log("IWMinimap: save " + ex.Message);
                }
            }
            else
            {
                for (int i = 0; i < _keys.Count; i++)
                {
                    dkey = _keys[i];
                    pos = dkey.IndexOf("_");

                    x = int.Parse(dkey.Substring(0, pos));
                    y = int.Parse(dkey.Substring(pos + 1));

                    int texx = (_maxx - x) / _cntpertex;
                    int texy = (y - _miny) / _cntpertex;

                    if (texx == texx0 && texy == texy0)
                    {
                        _proclst.Add(dkey);
                    }
                }

                foreach (string pkey in _proclst) _keys.Remove(pkey);
                _proclst.Clear();
            }

            // Each block is added once, because all its keys were removed in this pass.
            _txs.Add(texkey, new IWMinimapTextureData(null, true, cacheFileName + texkey + "-" + _iw.LevelVersion + ".jpg"));
        }

        if (_texture != null)
        {
            DestroyImmediate(_texture);
        }

        _proclst.Release();

        foreach (string key in _txs.Keys)
        {
            IWMinimapTextureData idata = _txs[key];

            int pos = key.IndexOf("_");
            int texx = int.Parse(key.Substring(0, pos));
            int texy = int.Parse(key.Substring(pos + 1));

            // Places block (0,0) so that grid cell (_maxx, _miny) lands near the origin; with Size
            // 64, MapTexSize 512, _maxx 20 and _miny -3, block (1,0) sits at (512 - 1312, 0 - 224)
            // = (-800, -224).
            int xcenter = _maxx * Size + Size / 2;
            int ycenter = _miny * Size - Size / 2;

            GameObject go = Instantiate(MinimapCellPrefab);
            UITexture uit = go.GetComponent<UITexture>();

            go.transform.parent = MinimapParent;
            go.transform.localPosition = new Vector3(texx * MapTexSize - xcenter, texy * MapTexSize + ycenter, 0);
            go.transform.localScale = Vector3.one;

            IWMinimapCellData md = new IWMinimapCellData();
            md.MinimapCell = go.transform;
            md.BasePos = go.transform.localPosition;
            md.TextureData = idata;
            md.UITex = uit;
            md.TexX = texx;
            md.TexY = texy;

            // Tiles start disabled and Update enables them once their texture loads.
            uit.enabled = false;
            _minimapCells.Add(md);
        }

        _backColor = null;
        _txs.Clear();

        RenderSettings.fog = _fog;
        SunLight.color = _sunColor;
        RenderSettings.ambientLight = _ambientColor;

        _cam.enabled = false;
        // The loop above exits only when _keys is empty, so this sets _done to true.
        _done = _keys.Count == 0;

        // The minimap stays hidden after baking until Show(true) is called.
        Show(false);
    }

    void RenderMapCell(Texture2D tx, int x, int y)
    {
        Debug.Log("RenderMapCell: " + x + ", " + y);

        // ReadPixels copies from the active render target, so the camera's target texture is made
        // active for the copy and cleared afterwards.
        RenderTexture.active = _cam.targetTexture;


        // Copies a Size-square from the render texture's corner into the slot at (x * Size, y *
        // Size); the change stays on the CPU copy until the texture is encoded.
        tx.ReadPixels(new Rect(0, 0, Size, Size), x * Size, y * Size);
        RenderTexture.active =null;
    }

    void OnDestory()
    {
        _instance = null;
    }

    /// <summary>
    /// Block and slot are found the same way as during baking, so the element lands on the tile
    /// that shows that cell.
    /// </summary>
    public void AddMinimapElement(int cellx, int celly, int offsetx, int offsety, GameObject elem)
    {
        int texx = (_maxx - cellx) / _cntpertex;
        int texy = (celly - _miny) / _cntpertex;

        int offx = (_maxx - cellx) % _cntpertex;
        int offy = (celly - _miny) % _cntpertex;

        // Offsets use a 108-unit scale centred at 54; with Size 64, slot 2 and offset 0, sx = 128
        // + 54 * 64 / 108 = 160. X offsets are negated because block x runs reversed.
        int sx = Size * offx + (54 - offsetx) * Size / 108;
        int sy = Size * offy + (54 + offsety) * Size / 108;

        // If no tile matches the block, the element is left where it was.
        foreach (var data in _minimapCells)
        {
            if (data.TexX == texx && data.TexY == texy)
            {
                elem.transform.parent = data.MinimapCell;
                elem.transform.localScale = Vector3.one;
                elem.transform.localPosition = new Vector3(sx, sy, 0);
                break;
            }
        }
    }

    public void ChangeParents(UIPanel panel, Transform parent)
    {
        // The old parent's rotation is reset before it is dropped; Update sets the new parent's
        // rotation on the following frames.
        MinimapParent.transform.rotation = Quaternion.identity;
        
        MinimapParent = parent;
        MinimapPanel = panel;
        foreach (var data in _minimapCells)
        {
            data.MinimapCell.parent = MinimapParent;
        }
    }
}
