/*
 * Game manager for the driven vehicle. It stores the vehicle in the base class field, reads the
 * vehicle's gamepad input at Start, finds the traffic waypoint nearest to it and switches the fuel
 * button on and off.
 */
using UnityEngine;

public class CarGameManager : GameManager
{
    public GameObject LocalVehicle { get { return _localPlayer; } set { _localPlayer = value; } }

    protected override void Start()
    {
        base.Start();
        // LocalVehicle must be set before Start runs.
        _gamepadInput = LocalVehicle.GetComponent<GamepadPlayerInput>();
    }

    // The traffic waypoint nearest the player's vehicle.
    public TrafficWaypoint GetPlayerVehicleWaypoint()
    {
        TrafficWaypoint nearest = null;
        float best = float.MaxValue;
        Vector3 pos = LocalVehicle.transform.position;
        // Each call scans every waypoint in the scene; the result is null when there are none.
        foreach (TrafficWaypoint wp in FindObjectsOfType<TrafficWaypoint>())
        {
            float d = Vector3.Distance(wp.transform.position, pos);
            if (d < best)
            {
                best = d;
                nearest = wp;
            }
        }
        return nearest;
    }

    public void OnFuelStation(bool inside)
    {
        GameMenuHelper.Instance.FuelBtn.gameObject.SetActive(inside);
    }
}
