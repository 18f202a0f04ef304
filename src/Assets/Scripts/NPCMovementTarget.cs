using UnityEngine;

public class NPCMovementTarget : MonoBehaviour
{
    public NPCMovementTarget[] NextTargets = new NPCMovementTarget[0];

    // A random one of the next targets, or null at a dead end.
    public virtual NPCMovementTarget GetNextTarget(NPCMovement npc)
    {
        if (NextTargets.Length == 0)
        {
            return null;
        }
        return NextTargets[Random.Range(0, NextTargets.Length)];
    }

    public virtual void Begin(NPCMovement npc)
    {
    }

    public virtual void Finish(NPCMovement npc)
    {
    }
}
