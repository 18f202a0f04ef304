/*
 * Holds scene references to the in-game menu widgets (buttons, labels, sprites, tweens and
 * sub-panels), which other code reaches through the static Instance property. Awake clears the
 * click handlers of five buttons and records itself as the instance. Handlers must therefore be
 * attached after Awake runs, and the most recently awoken component wins.
 */
using UnityEngine;

public class GameMenuHelper : MonoBehaviour
{
    public UIButton ExitButton;
    public UIButton QuitYes;
    public UIButton QuitNo;
    public UIButton HelpButton;
    public UIButton DriverCamera;
    public UIButton DevCompleteMission;
    public GameObject QuitConfirm;
    public UILabel CameraName;
    public UIButton Headlights;
    public UIButton GPS;
    public UIButton MinimapBtn;

    public UILabel Debug;
    public UILabel RouteDistance;

	public UILabel Funds;
    public UISprite Fuel;
    public UIButton FuelBtn;
    public BuyFuelUI BuyFuel;
    public HelpUI Help;
    public RewardUI Reward;
	
	public GameObject Network;

    public UIButton CruiseControl;
    public UIButton Wipers;

    public UIButton HeadlightBeam;
    public UIButton TollBtn;
    public TollUI Toll;

    public UILabel Speed;

    public UIButton CarwashBtn;
    public CarwashUI Carwash;
    public UILabel WaterAmount;

    public SimpleGPSUI SimpleGPS;

    public UIButton FireBtn;
    public FireUI Fire;

    // IW
    public UIButton HydrantBtn;
    public UIButton BeaconsBtn;
    public UIButton DepotBtn;

    public TweenScale TWFunds;
    public TweenScale TWWater;
    

    /// <summary>
    /// Set only in Awake, so it stays null until a helper has awoken; nothing here ever clears it.
    /// </summary>
    private static GameMenuHelper _instance;

    void Awake()
    {
        ExitButton.onClick.Clear();
        QuitNo.onClick.Clear();
        QuitYes.onClick.Clear();
        DriverCamera.onClick.Clear();
        DevCompleteMission.onClick.Clear();
        _instance = this;
    }

    public static GameMenuHelper Instance
    {
        get
        {
            return _instance;
        }
    }
}
