/*
 * Shows a direction arrow at an intersection cell, handling only some turns itself.
 * Straight-through paths and four listed turn pairs are passed to the base IWCell version. The
 * other four turns pick ArrowOn or ArrowOff depending on which remaining side IsExit reports as
 * open. The chosen object then replaces the cell's previously shown arrow.
 */
using UnityEngine;

public class IWRTIntersection : IWCell
{
    public GameObject ArrowOff;
    public GameObject ArrowOn;

    public override void ShowDirectionArrow(IWDirection cellentry, IWDirection cellexit)
    {
        // Entry equal to the opposite of the exit means the path goes straight across, e.g. South
        // in, North out.
        if (cellentry == IWManager.GetOppositeDirection(cellexit))
        {
            base.ShowDirectionArrow(cellentry, cellexit);
            return;
        }

        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWEast)
        {
            base.ShowDirectionArrow(cellentry, cellexit);
            return;
        }

        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWWest)
        {
            base.ShowDirectionArrow(cellentry, cellexit);
            return;
        }

        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWNorth)
        {
            base.ShowDirectionArrow(cellentry, cellexit);
            return;
        }
        
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWSouth)
        {
            base.ShowDirectionArrow(cellentry, cellexit);
            return;
        }
        
        // The turns left after the checks above are the four mirrored pairs. Null means no rule
        // matched and the current arrow stays shown.
        GameObject arrow = null;
        // ArrowOff rules test the side across from the entry, e.g. South in, East out, needs North
        // open.
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowOff;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowOff;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowOff;
        }
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowOff;
        }

        // ArrowOn rules test the side across from the exit and run after the Off rules, so ArrowOn
        // wins when both sides are open. For example, South in, East out, with North and West
        // open, ends on ArrowOn.
        if (cellentry == IWDirection.IWSouth && cellexit == IWDirection.IWEast && IsExit(IWDirection.IWWest))
        {
            arrow = ArrowOn;
        }
        if (cellentry == IWDirection.IWNorth && cellexit == IWDirection.IWWest && IsExit(IWDirection.IWEast))
        {
            arrow = ArrowOn;
        }
        if (cellentry == IWDirection.IWWest && cellexit == IWDirection.IWSouth && IsExit(IWDirection.IWNorth))
        {
            arrow = ArrowOn;
        }
        if (cellentry == IWDirection.IWEast && cellexit == IWDirection.IWNorth && IsExit(IWDirection.IWSouth))
        {
            arrow = ArrowOn;
        }

        // The old arrow is hidden before the new one is activated, so only one is visible per
        // cell.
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
