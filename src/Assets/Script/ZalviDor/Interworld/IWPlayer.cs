/*
 * Tracks which IWCell the player's vehicle is in and reports changes to IWManager. Each frame it
 * polls CarGameManager for the vehicle's waypoint, finds the IWCell above it in the hierarchy, and
 * calls UpdatePlayerCell when the cell changes. If that cell is still loading, the report is held
 * back through _updated until loading ends. The static Instance points at the most recently awoken
 * or enabled component.
 */
using UnityEngine;

public class IWPlayer : MonoBehaviour
{
    IWCell _cell = null;
    TrafficWaypoint _waypoint = null;
    CarGameManager _cgm = null;
    Transform _transf = null;
    /// <summary>
    /// True while no report is pending. False means _cell changed during loading and
    /// UpdatePlayerCell still has to be called.
    /// </summary>
    bool _updated = true;

    static IWPlayer _instance = null;

    public static IWPlayer Instance { get { return _instance; } }
    public IWCell Cell { get { return _cell; } }
    public TrafficWaypoint Waypoint { get { return _waypoint; } }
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

    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Stays null if the active GameManager is not a CarGameManager, and then Update does
        // nothing.
        _cgm = (GameManager.Instance() as CarGameManager);
    }

    // Update is called once per frame
    void Update()
    {
        if (_cgm != null)
        {
            if (_updated)
            {
                if (_waypoint != _cgm.GetPlayerVehicleWaypoint())
                {
                    _waypoint = _cgm.GetPlayerVehicleWaypoint();
                    // A null waypoint is stored and skipped, so the next non-null waypoint counts
                    // as a change.
                    if (_waypoint == null)
                    {
                        return;
                    }

                    IWCell parentcell = _waypoint.GetComponentInParent<IWCell>();
                    if (parentcell != _cell)
                    {
                        _cell = parentcell;

                        // A loading cell is not reported yet. The else branch below retries each
                        // frame until IsLoading turns false.
                        if (!parentcell.IsLoading)
                        {
                            IWManager.Instance.UpdatePlayerCell(parentcell, _waypoint);
                        }
                        else
                        {
                            _updated = false;
                        }
                    }
                }
            }
            else
            {
                // While a report is pending, new waypoints are not read, so the cell reported is
                // the one seen when loading began.
                if (_cell != null && !_cell.IsLoading)
                {
                    _updated = true;
                    IWManager.Instance.UpdatePlayerCell(_cell, _waypoint);
                }
            }
        }
    }

    public void Initialize(IWCell cell, TrafficWaypoint spawnWaypoint)
    {
        // Values already set take priority over the arguments, so call Reset first to force a new
        // cell and waypoint.
        if (_cell == null)
        {
            _cell = cell;
        }

        if (_waypoint == null)
        {
            _waypoint = spawnWaypoint;
        }

        IWManager.Instance.UpdatePlayerCell(_cell, _waypoint);
    }

    public void Reset()
    {
        _cell = null;
        _waypoint = null;
    }

    private void OnEnable()
    {
        _instance = this;
    }

    private void OnDisable()
    {
        // Instance is cleared only if it still points here, so disabling an older component does
        // not erase a newer one.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
