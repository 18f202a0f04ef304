// Stand-in for NGUI's widgets, panel, buttons, event delegates and tweens: state only, no drawing.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : List<T>
{
    public void Release()
    {
        Clear();
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            del._callback();
        }
    }
}

public static class NGUIText
{
    public static string EncodeColor32(Color32 c)
    {
        return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
    }
}

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    public void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

// Clips to baseClipRegion (centre x, y and size, in the panel's space); rotation is left out.
public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion = new Vector4(0, 0, 300, 300);

    public GameObject cachedGameObject { get { return gameObject; } }

    public bool IsVisible(UIWidget w)
    {
        // The pivot's column and row (left to right, top to bottom) give the widget's centre.
        Vector3 p = w.transform.position - transform.position + w.transform.rotation * new Vector3((1 - (int)w.pivot % 3) * w.width, ((int)w.pivot / 3 - 1) * w.height, 0) / 2f;
        return Mathf.Abs(p.x - baseClipRegion.x) < (w.width + baseClipRegion.z) / 2 && Mathf.Abs(p.y - baseClipRegion.y) < (w.height + baseClipRegion.w) / 2;
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
}

// Runs on unscaled time from 0 (start) to 1 (end) and calls onFinished at either end.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 0.25f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _factor;
    private float _direction = 1f;

    protected abstract void Apply(float factor);

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Clear();
        EventDelegate.Add(onFinished, callback);
    }

    public void PlayForward()
    {
        _direction = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        _direction = -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        _factor = _direction > 0 ? 0f : 1f;
        Apply(_factor);
    }

    protected void Update()
    {
        // Always linear, once only and on unscaled time. NGUI's tweener also has an animation
        // curve, a start delay, Loop and PingPong styles, and a switch for scaled time.
        _factor = Mathf.Clamp01(_factor + _direction * Time.unscaledDeltaTime / duration);
        Apply(_factor);
        if (_factor == (_direction > 0 ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;
    public float value;

    protected override void Apply(float factor)
    {
        // Only stores the alpha. NGUI's TweenAlpha writes it to the widget or panel it sits on, so
        // nothing fades here.
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public Vector3 value = Vector3.one;

    protected override void Apply(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
        transform.localScale = value;
    }
}
