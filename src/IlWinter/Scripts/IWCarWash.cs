/*
 * Tells the IW game manager when vehicles enter and leave this car wash's trigger.
 */
using UnityEngine;

public class IWCarWash : IWAsset
{
    /// <summary>
    /// Counts overlapping vehicle trigger colliders. OnCarwash(true) fires on the first entry, and
    /// OnCarwash(false) fires only when the last one leaves. The count is reset to zero whenever
    /// the component is enabled.
    /// </summary>
    private int _count;
    private IWGameManager _iwgm;

    public IWGameManager IWGM
    {
        get
        {
            if (_iwgm == null)
            {
                // Caches the cast of the game manager, which stays null if that manager is not an
                // IWGameManager.
                _iwgm = GameManager.Instance() as IWGameManager;
            }
            return _iwgm;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "IWTrigger")
            return;

        VehicleInputManager vim = other.GetComponentInParent<VehicleInputManager>();
        if (vim != null)
        {
            if (_count == 0)
            {
                IWGM.OnCarwash(true);
            }
            _count++;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag != "IWTrigger")
            return;

        VehicleInputManager vim = other.GetComponentInParent<VehicleInputManager>();
        if (vim != null)
        {
            _count--;
            if (_count == 0)
            {
                IWGM.OnCarwash(false);
            }
        }
        
    }

    void OnEnable()
    {
        _count = 0;
    }
}
