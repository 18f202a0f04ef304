/*
 * Turns gamepad axes and buttons into driving input for the PlayerInput base class. GetInput
 * rescales the trigger axes and applies a steering dead zone, and Update fires the base class's
 * turn-signal and horn callbacks when the buttons go down or up.
 */
using UnityEngine;
using PelneVia;

public class GamepadPlayerInput : PlayerInput
{
    /// <summary>
    /// Latched to true once the matching axis first moves past 0.1 and never reset. Until then that
    /// trigger reports zero.
    /// </summary>
    private bool _brake;
    private bool _throttle;

    public override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput)
    {
        throttleInput = 0f;
        steerInput = 0f;
        brakeInput = 0f;
        handbrakeInput = 0f;

        // There is bug where the axis doesn't register until the button is first pressed causes the throttle
        // to give Input.GetButton* doesn't work
        float axisval = UnityEngine.Input.GetAxisRaw("ThrottleAxis");
        if (Mathf.Abs(axisval) > 0.1f)
            _throttle = true;
        // Shifts the raw range of -1..1 to 0..2 so that halving gives 0..1. For example, a raw 0.5
        // becomes 1.5 and yields 0.75 throttle.
        axisval += 1f;
        if (_throttle)
            throttleInput = Mathf.Lerp(0f, 1f, axisval / 2f);

        axisval = UnityEngine.Input.GetAxisRaw("BrakeAxis");
        if (Mathf.Abs(axisval) > 0.1f)
            _brake = true;
        axisval += 1f;
        if (_brake)
            brakeInput = Mathf.Lerp(0f, 1f, axisval / 2f);


        steerInput += UnityEngine.Input.GetAxisRaw("SteeringAxis");
        if (Mathf.Abs(steerInput) < 0.2f)
            steerInput = 0f;

    }

    public override void BindCallbacks(Callback dirleft, Callback dirright, CallbackArg horn)
    {
        base.BindCallbacks(dirleft, dirright, horn);
    }

    protected override void Update()
    {
        base.Update();
        if (UnityEngine.Input.GetButtonDown("DirLeft"))
            _DirLeftAction();
        if (UnityEngine.Input.GetButtonDown("DirRight"))
            _DirRightAction();
        if (UnityEngine.Input.GetButtonDown("Horn"))
            _HornAction(true);
        if (UnityEngine.Input.GetButtonUp("Horn"))
             _HornAction(false);
    }
}
