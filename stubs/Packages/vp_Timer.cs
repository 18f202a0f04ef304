// Stand-in for UFPS's vp_Timer: a callback after a delay of unscaled time, repeated for the
// given iterations (0: until cancelled).
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    private static GameObject _host;

    private Callback _callback;
    private float _delay;
    private float _due;
    private int _iterations;

    public static vp_Timer In(float delay, Callback callback, int iterations = 1)
    {
        if (!_host)
        {
            _host = new GameObject("vp_Timers");
        }
        vp_Timer timer = _host.AddComponent<vp_Timer>();
        timer._callback = callback;
        timer._delay = delay;
        timer._due = Time.unscaledTime + delay;
        timer._iterations = iterations;
        return timer;
    }

    public void Cancel()
    {
        Destroy(this);
    }

    void Update()
    {
        if (Time.unscaledTime < _due)
        {
            return;
        }
        _due += _delay;
        if (--_iterations == 0)
        {
            Destroy(this);
        }
        _callback();
    }
}
