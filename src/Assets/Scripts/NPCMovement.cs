/*
 * Moves an NPC straight toward its Target at Speed units per second; on arrival the reached target
 * becomes LastTarget, gets Finish and picks the next target, which then gets Begin. A null Target
 * leaves the NPC standing.
 */
using UnityEngine;

public class NPCMovement : MonoBehaviour
{
    public NPCMovementTarget Target;
    public float Speed = 1.5f;

    protected bool _dead;
    protected Animator _animator;
    private NPCMovementTarget _lastTarget;

    public Animator Animator { get { return _animator; } }
    public NPCMovementTarget LastTarget { get { return _lastTarget; } }

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    // Walks to Target; there the next target is chosen.
    protected virtual void Update()
    {
        if (Target == null)
        {
            return;
        }

        Vector3 goal = Target.transform.position;
        if (goal != transform.position)
        {
            transform.LookAt(goal);
        }
        transform.position = Vector3.MoveTowards(transform.position, goal, Speed * Time.deltaTime);
        // MoveTowards lands exactly on goal at the last step, so this block runs once for each
        // target reached.
        if (transform.position == goal)
        {
            _lastTarget = Target;
            Target.Finish(this);
            Target = Target.GetNextTarget(this);
            if (Target != null)
            {
                Target.Begin(this);
            }
        }
    }

    public virtual void SetDead(bool dead)
    {
        _dead = dead;
    }
}
