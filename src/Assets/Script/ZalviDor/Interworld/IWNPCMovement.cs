/*
 * Gates an NPC's movement and animation on two flags, so it runs only while visible and not
 * suspended, and freezes it once dead. Suspend, Resume and SetVisible each set one flag and then
 * switch the animator to match. Update skips the base movement step whenever either flag blocks
 * it.
 */
using UnityEngine;

public class IWNPCMovement : NPCMovement
{
    protected IWNPCTarget _prevTarget = null;
    protected bool _suspended = false;
    protected bool _visible = false;

    public IWNPCTarget PrevTarget { get { return _prevTarget; } set { _prevTarget = value; } }

    protected override void Update()
    {
        if (IsEnabled() == false)
        {
            return;
        }

        if (_dead)
        {
            return;
        }

        base.Update();
    }

    public void Suspend()
    {
        if (_dead)
        {
            return;
        }

        _suspended = true;
        _animator.enabled = IsEnabled();
    }

    public void Resume()
    {
        if (_dead)
        {
            return;
        }

        _suspended = false;
        Animator.enabled = IsEnabled();
    }

    public void SetVisible(bool vis)
    {
        if (_dead)
        {
            return;
        }

        _visible = vis;
        _animator.enabled = IsEnabled();
    }

    bool IsEnabled()
    {
        // Both conditions must hold. _visible starts false, so a new NPC stays idle until
        // SetVisible(true) is called.
        return !_suspended && _visible;
    }

    public override void SetDead(bool dead)
    {
        base.SetDead(dead);

        // Reviving also clears the suspended flag, so the NPC moves again if it is visible.
        if (!dead)
        {
            Resume();
        }
    }
}
