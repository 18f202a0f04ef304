/*
 * Keeps a looping time of day in the range 0 to 1 that advances on each unpaused frame, and
 * switches effect objects on and off. The most recently woken instance becomes Instance.
 */
using UnityEngine;

public class IWClimate : MonoBehaviour
{
    public float DayLength = 600f;
    public GameObject[] Effects;

    private float _timeOfDay = 0.5f;
    private bool _paused;
    private static IWClimate _instance;

    public static IWClimate Instance { get { return _instance; } }
    public float TimeOfDay { get { return _timeOfDay; } }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (!_paused)
        {
            // With a DayLength of 600, sixty seconds advance the time by 0.1, and Repeat wraps
            // 1.05 back to 0.05.
            _timeOfDay = Mathf.Repeat(_timeOfDay + Time.deltaTime / DayLength, 1f);
        }
    }

    public void SetTime(float time)
    {
        _timeOfDay = time;
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }

    // args: { effect index, on }
    public void OnEffectChanged(object[] args)
    {
        Effects[(int)args[0]].SetActive((bool)args[1]);
    }
}
