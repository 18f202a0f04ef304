/*
 * Switches a depot between its outside look and its interior view, depending on the door and on
 * whether the player stands over depot ground. Update checks the player's position once a second,
 * and it, OperateDoor and DeSerializeCustom all funnel changes into UpdateVehicleState. That
 * method toggles the object sets and applies the game data's depot mods. While the player is
 * inside with the door shut, it also disables the parent cell, releases its neighbours, hides
 * other assets and freezes the climate at a fixed time.
 */
using UnityEngine;

public class IWDepot : IWAsset
{
    public Animator Door;
    public GameObject[] InternalObjects;
    public GameObject[] OutsideObjects;
    public NumberDisplay AmountDisplay;
    public NumberDisplay FundsDisplay;
    public DepotConfigurator DepConf;
    public LayerMask GroundLayer;
    public AudioSource DoorAudio;

    private float _time;
    private bool _vehicleInside;
    private bool _doorOpen;
    /// <summary>
    /// Climate time saved on entering the depot; a value of 1000 or more means nothing is saved, so
    /// the restore branch skips it.
    /// </summary>
    private float _prevClimateTime = 1001f;
    
    public void OperateDoor(bool open)
    {
        Door.SetBool("Open", open);
        _doorOpen = open;
        // Volume is read from the player settings at each play, so a changed setting applies to
        // the next door sound.
        DoorAudio.volume = LocalPlayer.Instance().SoundFxVolume;
        DoorAudio.Play();
        UpdateVehicleState();
    }

    protected void Update()
    {
        // Throttles the check to once per second, with _time holding the next time a check is
        // allowed.
        if (Time.time > _time)
        {
            _time = Time.time + 1;
            IWPlayer player = IWPlayer.Instance;
            bool veh = false;
            // Casts straight down from the player and collects every hit, so depot ground still
            // counts when other colliders lie above it.
            RaycastHit[] hits = Physics.RaycastAll(player.Transf.position, -Vector3.up);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.tag == "DepotGround")
                {
                    veh = true;
                    break;
                }
            }
            // The scene is rebuilt only when the inside state changes, so the neighbour release
            // runs once per transition rather than every second.
            if (_vehicleInside != veh)
            {
                _vehicleInside = veh;
                UpdateVehicleState();
            }
        }
    }


    public override void DeSerializeCustom(object custom)
    {
        // Clears any climate time saved before the load, so the refresh that follows cannot
        // restore a stale value.
        _prevClimateTime = 1001f;
        UpdateVehicleState();
    }

    private void UpdateVehicleState()
    {
        foreach (GameObject go in InternalObjects)
        {
            go.SetActive(_vehicleInside || _doorOpen);
        }

        foreach (GameObject go in OutsideObjects)
        {
            go.SetActive(!_vehicleInside);
        }

        if (_vehicleInside || _doorOpen)
        {
            DepConf.SetProperties((GameManager.Instance() as IWGameManager).GameData.DepotMods);
        }

        if (_vehicleInside && !_doorOpen)
        {
            // Hide neighbour cells and assets
            IWCell cell = GetComponentInParent<IWCell>();
            if (cell != null)
            {
                cell.enabled = false;
                IWManager.Instance.HideDirectionArrows();
                if (cell.West != null)
                {
                    IWManager.Instance.ReleaseCell(cell.West);
                }
                if (cell.East != null)
                {
                    IWManager.Instance.ReleaseCell(cell.East);
                }
                if (cell.North != null)
                {
                    IWManager.Instance.ReleaseCell(cell.North);
                }
                if (cell.South != null)
                {
                    IWManager.Instance.ReleaseCell(cell.South);
                }
                foreach (IWAsset asset in cell.Assets)
                {
                    if (asset != this)
                        asset.Show(false);
                }
            }

            // Saves the time of day before pausing, so the else branch can restore it when the
            // player leaves or the door opens.
            _prevClimateTime = IWClimate.Instance.TimeOfDay;
            IWClimate.Instance.Pause();
            IWClimate.Instance.SetTime(0.5f);
        }
        else
        {
            if (_prevClimateTime < 1000)
            {
                IWClimate.Instance.SetTime(_prevClimateTime);
                IWClimate.Instance.Resume();
                _prevClimateTime = 1001f;
            }
            IWCell cell = GetComponentInParent<IWCell>();
            if (cell != null)
            {
                cell.enabled = true;
                foreach (IWAsset asset in cell.Assets)
                {
                    if (asset != this && asset.DrawDistance == IWHelper.Distance.Near)
                        asset.Show(true);
                }
            }
        }

        IWClimate.Instance.OnEffectChanged(new object[] { 0, !_vehicleInside });
        DepConf.PlayAudio(_vehicleInside);
        // Depot audio plays at the player's effects volume while inside and is muted otherwise.
        if (_vehicleInside)
        {
            DepConf.SetSoundVolume(LocalPlayer.Instance().SoundFxVolume);
        }
        else
        {
            DepConf.SetSoundVolume(0);
        }
    }
}
