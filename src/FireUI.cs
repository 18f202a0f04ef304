/*
 * Backs a fire HUD and an on-screen joystick. SetProgress shows health over max, or shows empty
 * when max is not positive. NGUI press and drag events add up a drag offset, which ValueX and
 * ValueY scale by JoystickRadius into -1..1.
 */
using UnityEngine;

public class FireUI : MonoBehaviour
{
    public UIFollowTarget[] HealthTarget;
    public HUDText[] HealthText;
    public UISprite Progress;
    public float JoystickRadius = 100f;

    private bool _drag;
    private Vector2 _dragDelta;

    public bool Drag { get { return _drag; } }
    /// <summary>
    /// A 150-pixel drag at radius 100 clamps to 1; a 50-pixel drag gives 0.5.
    /// </summary>
    public float ValueX { get { return Mathf.Clamp(_dragDelta.x / JoystickRadius, -1f, 1f); } }
    public float ValueY { get { return Mathf.Clamp(_dragDelta.y / JoystickRadius, -1f, 1f); } }
    public bool IsTouch { get { return !_drag && Input.GetMouseButton(0); } }
    public Vector3 TouchPosition { get { return Input.mousePosition; } }

    public void SetProgress(float health, float max)
    {
        Progress.fillAmount = max > 0 ? health / max : 0f;
    }

    // NGUI events of the joystick.
    void OnPress(bool pressed)
    {
        _drag = pressed;
        _dragDelta = Vector2.zero;
    }

    void OnDrag(Vector2 delta)
    {
        _dragDelta += delta;
    }
}
