/*
 * Extends the car game manager for the interworld level. It holds the fire list and routes the GPS
 * to a fuel station, a depot or a numbered fire through IWManager.Navigate. Targets are matched on
 * the parsed level data through the prefab arrays, so cells that are not loaded still count. It
 * also switches the carwash button on and off, pairs loaded fires with their data and updates the
 * water readout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IWGameManager : CarGameManager
{
    public List<FireObjectData> Fires = new List<FireObjectData>();

    private VehicleInputManager _vim;

    /// <summary>
    /// The component is looked up once, on first read, and cached.
    /// </summary>
    public VehicleInputManager VIM
    {
        get
        {
            if (_vim == null)
            {
                _vim = LocalVehicle.GetComponent<VehicleInputManager>();
            }
            return _vim;
        }
    }

    public void OnNavigateToFuel()
    {
        IWManager.Instance.Navigate(delegate(IWCellData cd) { return IWManager.Instance.CellPrefabs[cd.prefab] is IWFuelStationCell; });
    }

    public void OnNavigateToDepot()
    {
        IWManager.Instance.Navigate(delegate(IWCellData cd)
        {
            IWCell prefab = IWManager.Instance.CellPrefabs[cd.prefab];
            return prefab is IWDepotCell || prefab is IWFireDepotCell;
        });
    }

    public void OnNavigateToFire(FireObjectData fod)
    {
        // Stores the route length in km, or -1 when no matching fire is reachable.
        fod.LastGPSDistance = IWManager.Instance.Navigate(delegate(IWCellData cd)
        {
            foreach (IWAssetData ad in cd.assets)
            {
                // A cell matches when it holds a fire asset whose first custom value, read as an
                // int, equals the fire's number.
                if (IWManager.Instance.AssetPrefabs[ad.prefab] is IWFire && Convert.ToInt32(ad.custom[0]) == fod.Number)
                {
                    return true;
                }
            }
            return false;
        });
    }

    public void OnCarwash(bool inside)
    {
        GameMenuHelper.Instance.CarwashBtn.gameObject.SetActive(inside);
    }

    public void OnFireAssetLoaded(IWFire fire)
    {
        // The first entry with a matching number initialises the fire; when none matches, the fire
        // is left as it is.
        foreach (FireObjectData fod in Fires)
        {
            if (fod.Number == fire.Number)
            {
                fire.Initialize(fod);
                return;
            }
        }
    }

    public void UpdateWaterAmount(float water, float capacity, bool anim)
    {
        // Both values are rounded up; for example, 499.2 and 500 display as "500 / 500".
        GameMenuHelper.Instance.WaterAmount.text = Mathf.CeilToInt(water) + " / " + Mathf.CeilToInt(capacity);
        if (anim)
        {
            GameMenuHelper.Instance.TWWater.ResetToBeginning();
            GameMenuHelper.Instance.TWWater.PlayForward();
        }
    }
}
