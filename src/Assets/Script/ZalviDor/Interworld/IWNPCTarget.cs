/*
 * A movement target for NPCs that can send an NPC back where it came from when no onward target is
 * chosen. It can also export its rounded position and outgoing links as an IWNPCData record keyed
 * by integer ids.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IWNPCTarget : NPCMovementTarget
{
    bool _used = false;
    int _id = 0;
    Transform _transf = null;

    public Transform Transf 
    { 
        get 
        { 
            if (_transf == null)
            {
                _transf = transform;
            }

            return _transf; 
        }
    }

    public bool Used { get { return _used; } set { _used = value; } }
    public int Id { get { return _id; } set { _id = value; } }

    public override NPCMovementTarget GetNextTarget(NPCMovement npc)
    {
        IWNPCMovement iwnpc = npc as IWNPCMovement;

        // If the base picks no next target, the NPC returns to the PrevTarget it stored earlier.
        // Otherwise LastTarget is stored as PrevTarget (null if it is not an IWNPCTarget) before
        // moving on.
        if (iwnpc)
        {
            NPCMovementTarget next = base.GetNextTarget(npc);

            if (next == null)
            {
                return iwnpc.PrevTarget;
            }
            else
            {
                iwnpc.PrevTarget = iwnpc.LastTarget as IWNPCTarget;
                return next;
            }
        }

        // Other movement types get the base choice unchanged.
        return base.GetNextTarget(npc);
    }

    public override void Begin(NPCMovement npc)
    {
        base.Begin(npc);
    }

    public override void Finish(NPCMovement npc)
    {
        base.Finish(npc);
    }

    public IWNPCData GetNPCData()
    {
        IWNPCData dta = new IWNPCData(_id);

        // Local coordinates are rounded to whole units, e.g. x = 2.6 is stored as 3.
        dta.posx = Mathf.RoundToInt(Transf.localPosition.x);
        dta.posy = Mathf.RoundToInt(Transf.localPosition.y);
        dta.posz = Mathf.RoundToInt(Transf.localPosition.z);

        // Each outgoing link is saved by its Id, so ids must be assigned to all targets before
        // exporting.
        foreach (NPCMovementTarget ot in NextTargets)
        {
            IWNPCTarget iwt = ot as IWNPCTarget;
            dta.targets.Add(iwt.Id);
        }

        return dta;
    }
}
