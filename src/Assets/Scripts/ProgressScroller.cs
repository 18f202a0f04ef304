/*
 * PlayProgress arms the count by setting _time to 0 and showing ValueBegin. Each Update adds
 * unscaled time, so the count also runs while timeScale is 0; at Duration it sets _time back to -1
 * and runs the callback once.
 */
using UnityEngine;

// Counts ActiveValue up from ValueBegin to ValueEnd over Duration seconds of unscaled time.
public class ProgressScroller : MonoBehaviour
{
    public int ValueBegin;
    public int ValueEnd;
    public UILabel ActiveValue;
    public float Duration = 1f;

    private float _time = -1f;
    private SSTools.Callback _callback;

    public void PlayProgress()
    {
        PlayProgress(null);
    }

    public void PlayProgress(SSTools.Callback callback)
    {
        _callback = callback;
        _time = 0f;
        ActiveValue.text = ValueBegin.ToString();
    }

    void Update()
    {
        if (_time < 0f)
        {
            return;
        }

        _time += Time.unscaledDeltaTime;
        ActiveValue.text = Mathf.RoundToInt(Mathf.Lerp(ValueBegin, ValueEnd, _time / Duration)).ToString();
        if (_time >= Duration)
        {
            _time = -1f;
            // The field is cleared before the call, so a callback that starts a new run keeps its
            // own callback.
            SSTools.Callback callback = _callback;
            _callback = null;
            if (callback != null)
                callback();
        }
    }
}
