using UnityEngine;

// On a fire's collider: counts the water particles that hit it in this frame.
public class WaterParticles : MonoBehaviour
{
    private int _hitCount;

    public int HitCount { get { return _hitCount; } }
    public Vector3 HitLocation { get { return transform.position; } }

    void OnParticleCollision(GameObject other)
    {
        _hitCount++;
    }

    void LateUpdate()
    {
        _hitCount = 0;
    }
}
