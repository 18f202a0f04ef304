/*
 * Declares the base of vehicle input sources. A subclass fills throttle, brake, steer and
 * handbrake in GetInput and may call the indicator and horn handlers that BindCallbacks stores;
 * those fields stay null until it is called.
 */
using UnityEngine;

namespace PelneVia
{
    public delegate void Callback();
    public delegate void CallbackArg(bool value);

    public abstract class PlayerInput : MonoBehaviour
    {
        protected Callback _DirLeftAction;
        protected Callback _DirRightAction;
        protected CallbackArg _HornAction;

        public abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput);

        public virtual void BindCallbacks(Callback dirleft, Callback dirright, CallbackArg horn)
        {
            _DirLeftAction = dirleft;
            _DirRightAction = dirright;
            _HornAction = horn;
        }

        protected virtual void Update()
        {
        }
    }
}
