/*
 * Shows a roundabout direction arrow by picking one of four arrow objects and rotating it to match
 * the entry side. The Arrows index is the exit counted from the entry in the same order for every
 * entry, and the rotation turns that pattern by 90 degrees per entry side. The chosen arrow is
 * moved under this cell, centred, turned about Y, and replaces the previously active one.
 */
using UnityEngine;

public class IWRoundabout : IWCell
{
    /// <summary>
    /// Needs at least four entries. Index 1 is the exit opposite the entry, index 3 is the entry
    /// side itself, and 0 and 2 are the two sides between.
    /// </summary>
    public GameObject[] Arrows;

    public override void ShowDirectionArrow(IWDirection cellentry, IWDirection cellexit)
    {
        // The turn is in degrees about Y: 0 for a South entry, then 90, 180 and 270 for West,
        // North and East. Any other entry leaves arrow null and nothing changes.
        float eulery = 0;
        GameObject arrow = null;

        if (cellentry == IWDirection.IWSouth) //down
        {
            if (cellexit == IWDirection.IWEast) //left
            {
                arrow = Arrows[0];
            }
            else if (cellexit == IWDirection.IWNorth) //up
            {
                arrow = Arrows[1];
            }
            else if (cellexit == IWDirection.IWWest) //right
            {
                arrow = Arrows[2];
            }
            else if (cellexit == IWDirection.IWSouth) //down
            {
                arrow = Arrows[3];
            }
        }
        else if (cellentry == IWDirection.IWWest) //right
        {
            // For example, entering West and leaving North uses Arrows[2] turned 90 degrees, the
            // South-entry pattern rotated once.
            eulery = 90;
            if (cellexit == IWDirection.IWSouth) //down
            {
                arrow = Arrows[0];
            }
            else if (cellexit == IWDirection.IWEast) //left
            {
                arrow = Arrows[1];
            }
            else if (cellexit == IWDirection.IWNorth) //up
            {
                arrow = Arrows[2];
            }
            else if (cellexit == IWDirection.IWWest) //right
            {
                arrow = Arrows[3];
            }
        }
        else if (cellentry == IWDirection.IWNorth) //up
        {
            eulery = 180;
            if (cellexit == IWDirection.IWWest) //right
            {
                arrow = Arrows[0];
            }
            else if (cellexit == IWDirection.IWSouth) //down
            {
                arrow = Arrows[1];
            }
            else if (cellexit == IWDirection.IWEast) //left
            {
                arrow = Arrows[2];
            }
            else if (cellexit == IWDirection.IWNorth) //up
            {
                arrow = Arrows[3];
            }
        }
        else if (cellentry == IWDirection.IWEast) //left
        {
            eulery = 270;
            if (cellexit == IWDirection.IWNorth) //up
            {
                arrow = Arrows[0];
            }
            else if (cellexit == IWDirection.IWWest)//right
            {
                arrow = Arrows[1];
            }
            else if (cellexit == IWDirection.IWSouth) //down
            {
                arrow = Arrows[2];
            }
            else if (cellexit == IWDirection.IWEast) //left
            {
                arrow = Arrows[3];
            }
        }

        if (arrow != null)
        {
            if (_activeDirectionArrow)
            {
                _activeDirectionArrow.SetActive(false);
            }

            // Reparenting to Transf and zeroing the local position centres the arrow on this cell
            // wherever it was before. The angle is set locally, so it is relative to the cell's
            // own rotation.
            arrow.transform.parent = Transf;
            arrow.transform.localPosition = Vector3.zero;
            arrow.transform.localEulerAngles = new Vector3(0, eulery, 0);

            arrow.SetActive(true);
            // Recorded so that the next call on this cell hides it first.
            _activeDirectionArrow = arrow;
        }
    }
}
