using System.Collections.Generic;
using UnityEngine;

// On a fire's collider: counts the water particles that hit it in this frame, and where.
public class WaterParticles : MonoBehaviour
{
    private List<ParticleCollisionEvent> _events = new List<ParticleCollisionEvent>();
    private int _hitCount;
    private Vector3 _hitSum;

    public int HitCount { get { return _hitCount; } }
    public Vector3 HitLocation { get { return _hitSum / _hitCount; } }

    void OnParticleCollision(GameObject other)
    {
        int count = other.GetComponent<ParticleSystem>().GetCollisionEvents(gameObject, _events);
        for (int i = 0; i < count; i++)
        {
            _hitSum += _events[i].intersection;
        }
        _hitCount += count;
    }

    void LateUpdate()
    {
        _hitCount = 0;
        _hitSum = Vector3.zero;
    }
}
