/*
 * Chooses which of six direction arrow objects to show at a four-way cell for a path entering on
 * one side and leaving on another. The choice depends on the entry and exit pair, grouped by the
 * code into left, right and straight cases, and on which remaining side IsExit reports as open.
 * Every rule is tested in order with no early return, so a later match overwrites an earlier one.
 * The chosen arrow then replaces the one the cell was showing.
 */
using UnityEngine;

public class IWOverpassIntersection : IWCell
{
    public GameObject ArrowRightOff;
    public GameObject ArrowRightOn;
    public GameObject ArrowLeftOn;
    public GameObject ArrowLeftOff;
    public GameObject ArrowStraightL;
    public GameObject ArrowStraightR;

    public override void ShowDirectionArrow(IWDirection cellentry, IWDirection cellexit)
    {
        // Stays null when no rule matches, for example when entry equals exit. In that case the
        // arrow already shown is left as it is.
        GameObject arrow = null;

        // Each group repeats one case for all four entry sides, rotated by 90 degrees. Here the
        // side tested is the one across from the exit, e.g. in from East, out to South, with North
        // open.
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowLeftOn;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowLeftOn;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowLeftOn;
        }
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowLeftOn;
        }

        // The same pairs, but testing the side across from the entry. These run after the On
        // rules, so the Off arrow wins when both sides are open. For example, East in, South out,
        // with North and West open, first sets ArrowLeftOn and then ArrowLeftOff.
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowLeftOff;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowLeftOff;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowLeftOff;
        }
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowLeftOff;
        }

        // The mirrored turns, again testing the side across from the exit.
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowRightOn;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowRightOn;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowRightOn;
        }
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowRightOn;
        }

        // These test the side across from the entry and override ArrowRightOn when both sides are
        // open.
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowRightOff;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowRightOff;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowRightOff;
        }
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowRightOff;
        }

        // Straight crossings test one of the two side exits. For South to North, an open East
        // gives ArrowStraightR.
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowStraightR;
        }
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowStraightR;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowStraightR;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowStraightR;
        }

        // Checked last, so a straight crossing with both side exits open ends on ArrowStraightL,
        // e.g. South to North with East and West open.
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowStraightL;
        }
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowStraightL;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowStraightL;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowStraightL;
        }

        // Only one direction arrow per cell is active. The previous one is hidden before the new
        // one is shown and recorded in _activeDirectionArrow.
        if (arrow != null)
        {
            if (_activeDirectionArrow)
            {
                _activeDirectionArrow.SetActive(false);
            }
            arrow.SetActive(true);
            _activeDirectionArrow = arrow;
        }
    }

}
