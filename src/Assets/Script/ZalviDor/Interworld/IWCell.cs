/*
 * A live cell of the level grid. It holds its grid coordinates, its parsed data, its placed assets
 * and links to the four neighbouring cells, indexed by IWDirection. IWManager.GetCell fills these
 * fields, UpdatePlayerCell links neighbours both ways and ReleaseCell unlinks them. GetCell keeps
 * IsLoading true while it activates the cell, so OnEnable firing during activation does not
 * rebuild the loaded set halfway through a load.
 */
using System.Collections.Generic;
using UnityEngine;

public class IWCell : MonoBehaviour
{
    public GameObject DirectionArrow;

    protected GameObject _activeDirectionArrow;

    private Transform _transf;
    private IWCellData _data;
    private bool _loading;
    private List<IWAsset> _assets = new List<IWAsset>();
    private IWCell[] _neighbours = new IWCell[4];
    private int _x;
    private int _y;

    /// <summary>
    /// The transform is looked up once, on first read, and cached.
    /// </summary>
    public Transform Transf
    {
        get
        {
            if (_transf == null)
            {
                _transf = transform;
            }

            return _transf;
        }
    }

    public IWCell North { get { return _neighbours[(int)IWDirection.IWNorth]; } }
    public IWCell East { get { return _neighbours[(int)IWDirection.IWEast]; } }
    public IWCell South { get { return _neighbours[(int)IWDirection.IWSouth]; } }
    public IWCell West { get { return _neighbours[(int)IWDirection.IWWest]; } }
    public IWCell[] Neighbours { get { return _neighbours; } }
    public int X { get { return _x; } set { _x = value; } }
    public int Y { get { return _y; } set { _y = value; } }
    public IWCellData Data { get { return _data; } set { _data = value; } }
    public bool IsLoading { get { return _loading; } set { _loading = value; } }
    public List<IWAsset> Assets { get { return _assets; } }

    public bool IsExit(IWDirection dir)
    {
        // Returns false when no data is assigned, as on a template that GetCell did not create.
        return _data != null && _data.exits[(int)dir];
    }

    public virtual void ShowDirectionArrow(IWDirection cellentry, IWDirection cellexit)
    {
        if (_activeDirectionArrow)
        {
            _activeDirectionArrow.SetActive(false);
        }

        // The arrow's yaw is the exit times 90 degrees: north 0, east 90, south 180, west 270. The
        // entry direction is not used here.
        DirectionArrow.transform.localEulerAngles = new Vector3(0, (int)cellexit * 90, 0);
        DirectionArrow.SetActive(true);
        _activeDirectionArrow = DirectionArrow;
    }

    // Enabled again (IWDepot, once the vehicle may leave): the player's cell reloads its neighbours.
    protected virtual void OnEnable()
    {
        IWPlayer player = IWPlayer.Instance;
        if (!_loading && player != null && player.Cell == this)
        {
            IWManager.Instance.UpdatePlayerCell(this, player.Waypoint);
        }
    }

    public virtual void HideDirectionArrow()
    {
        if (_activeDirectionArrow)
        {
            _activeDirectionArrow.SetActive(false);
            _activeDirectionArrow = null;
        }
    }
}
