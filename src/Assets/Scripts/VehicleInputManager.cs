/*
 * Ties a PlayerInput on this object to its Drivetrain. Awake binds the indicator and horn
 * handlers, and each physics step GetInput writes the four driving values straight into the
 * drivetrain's fields. Turning one indicator on or off always switches the other off.
 */
using PelneVia;
using UnityEngine;

public class VehicleInputManager : MonoBehaviour
{
    public Behaviour CameraScript;
    public float Suppressant;
    public float PumpPower = 1f;
    public float Water;
    public float WaterCapacity;
    public GameObject LeftIndicator;
    public GameObject RightIndicator;
    public AudioSource Horn;

    private PlayerInput _input;
    private Drivetrain _drivetrain;

    void Awake()
    {
        _input = GetComponent<PlayerInput>();
        _drivetrain = GetComponent<Drivetrain>();
        // Both components must be on this GameObject; without them this line throws.
        _input.BindCallbacks(OnDirLeft, OnDirRight, OnHorn);
    }

    void FixedUpdate()
    {
        _input.GetInput(out _drivetrain.throttle, out _drivetrain.brake, out _drivetrain.steer, out _drivetrain.handbrake);
    }

    void OnDirLeft()
    {
        LeftIndicator.SetActive(!LeftIndicator.activeSelf);
        RightIndicator.SetActive(false);
    }

    void OnDirRight()
    {
        RightIndicator.SetActive(!RightIndicator.activeSelf);
        LeftIndicator.SetActive(false);
    }

    void OnHorn(bool on)
    {
        if (on)
            Horn.Play();
        else
            Horn.Stop();
    }
}
